/// <summary>
/// Plays a rewarded video and, if it completes, shows a reward popup; closing that popup queues a
/// pending coin gift and finishes. watchCount sets the reward: 60 coins after the first video and
/// 150 after later ones. The watch-more option appears only after the first video, and only when
/// the lite rewarded video is available for the player, so each route plays at most two videos. A
/// failed video finishes at once through onEnd, which calls the caller's callback once.
/// </summary>
public class RewardedVideoMiniRoute
{
	private GameScene _scene;
	private CallbackVoid _callback;

	private int watchCount = 0;

	private RewardedVideoMiniRoute() { }

	private void onEnd()
	{
		if (_callback != null)
		{
			_callback();
			_callback = null;
			_scene = null;
		}
	}

	private void start()
	{
		showRewardedVideo(onEnd);
	}

	public static void startRewardedVideoRoute(GameScene scene, CallbackVoid callback)
	{
		var instance = new RewardedVideoMiniRoute();
		instance._scene = scene;
		instance._callback = callback;
		instance.start();
	}

	private void showRewardedVideo(CallbackVoid callback)
	{
		RewardedAds.Instance.showVideo((bool success) =>
		{
			if (success)
			{
				watchCount++;
				showRewardVideoPopUp(callback);
			}
			else
			{
				callback();
			}
		});
	}
	private bool canWatchMore()
	{
		if (watchCount == 1 && PaymentsManager.Instance.isLiteRewardedVideoAvailableForPlayer())
		{
			return true;
		}
		return false;
	}
	private void showRewardVideoPopUp(CallbackVoid callback)
	{
		var par = new RewardedVideoPopUp.Params();
		int coins = 0;
		if (watchCount == 1)
		{
			coins = 60;
		}
		else if (watchCount > 1)
		{
			coins = 150;
		}

		par.coinsReward = coins;
		par.showWatchMore = canWatchMore();

		RewardedVideoPopUp.createPopUp(_scene, par, (RewardedVideoPopUp popup) =>
		{
			popup.signalOnWatchMore.AddListener(() =>
			{
				popup.hide();
				showRewardedVideo(() => { callback(); });
			});
			popup.signalOnClose.AddListener(() =>
			{
				giveReward(coins);
				callback();
			});
		});

		Statistics2.logFlowPoint("RewardedVideoTask", "Video" + watchCount);
	}

	private void giveReward(int coins)
	{
		var action = new RewardedVideoAction();

		var gift = new BonusGift();
		gift.coins = coins;

		action.gift = gift;
		ApiPendingActions.Instance.addAction(action);
	}
}
