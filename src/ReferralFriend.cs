/*
 * Walks the player's referral tokens one at a time, taking at most the first two. Each token is
 * looked up as a friend id: unknown ids are skipped, and known ones get a popup whose action
 * redeems the token behind a loading indicator and then moves on whatever the result. When the
 * queue is empty, the caller's callback runs once and the instance drops its references.
 */
using System.Collections.Generic;

public class ReferralFriend
{
	private GameScene _scene;
	private CallbackVoid _callback;
	private Queue<string> _tokens;

	private string _current_token;

	public ReferralFriend() { }

	private void onEnd()
	{
		if (_callback != null)
		{
			_callback();
			_callback = null;
			_scene = null;
			_tokens = null;
		}
	}
	private void claimPrize()
	{
		_scene.loading.show();
		ApiFriends.Instance.useReferralToken(_current_token, (bool success) =>
		{
			_scene.loading.hide();
			processNextToken();
		});
	}
	private void processNextToken()
	{
		_current_token = null;
		if (_tokens.Count == 0)
		{
			onEnd();
			return;
		}

		var next_token = _tokens.Dequeue();
		_current_token = next_token;

		var friend = FriendsManager.Instance.getFriendById(next_token);
		if (friend == null)
		{
			processNextToken();
			return;
		}

		ReferralFriendPopUp.create(
			_scene,
			friend,
			claimPrize);
	}
	private void start()
	{
		processNextToken();
	}

	public static void showReferralPopUps(
		GameScene scene,
		List<string> tokens,
		CallbackVoid callback)
	{
		var instance = new ReferralFriend();
		instance._callback = callback;
		instance._scene = scene;
		// With tokens [a, b, c], only a and b are shown. GetRange returns a new list, so the
		// player's referral list keeps all three.
		if (tokens.Count > 2)
		{
			tokens = tokens.GetRange(0, 2);
		}
		instance._tokens = new Queue<string>(tokens);
		instance.start();
	}
	public static void miniRoute(GameScene scene, MiniRouteParams args, CallbackVoid callback)
	{
		var player = Api.Instance.currentPlayer;
		if (player.referral == null || player.referral.Count == 0)
		{
			callback();
			return;
		}
		if (LevelManager.Instance.playerNextLevel < 7)
		{
			callback();
			return;
		}

		showReferralPopUps(scene, player.referral, callback);
	}
}
