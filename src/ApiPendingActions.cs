using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The signed-in player's queue of actions made on the device (levels passed, coins spent, gifts
/// taken...). Each action is applied to the player at once, stored per player, and sent to the
/// server as "pa" with the next request (Api.apiAuthRequest); a queue left over from an earlier
/// session goes out once the player is signed in.
/// </summary>
public class ApiPendingActions
{
	/// <summary>
	/// Path of the request that only carries the queue, when no other request goes out first.
	/// </summary>
	private const string SYNC_URL = "/play/sync/";
	/// <summary>
	/// Seconds before actions that are still queued after a request are sent again.
	/// </summary>
	private const float RETRY_SECONDS = 5f;
	/// <summary>
	/// The player made on the device whose queue waits for the server's player.
	/// </summary>
	private const string STORAGE_OFFLINE_PLAYER_ID = "pending.offlinePlayerId";

	private string _player_id;
	private PendingActions_PlayerHolder _holder;
	private bool _sending = false;
	private bool _delivery_planned = false;

	private ApiPendingActions()
	{
		// The queue is read back from storage as soon as a player is set, which happens before
		// init, so the types must be known from the start.
		registerActionTypes();
	}

	/// <summary>
	/// Runs on every login: makes sure the queue of the signed-in player is loaded and sends what
	/// it holds.
	/// </summary>
	public void init()
	{
		getHolder();
		planDelivery(0f);
	}

	static void registerActionTypes()
	{
		PendingAction.registerActionType(PendingAction.Type.LevelPassed, LevelPassedAction.getCreator());
		PendingAction.registerActionType(PendingAction.Type.ApproveTask, ApproveTaskAction.getCreator());
		PendingAction.registerActionType(PendingAction.Type.UseCoins, UseCoinsAction.getCreator());
		PendingAction.registerActionType(PendingAction.Type.BuyInnerProduct, BuyInnerProductAction.getCreator());
		PendingAction.registerActionType(PendingAction.Type.UseBooster, UseBoosterAction.getCreator());
		PendingAction.registerActionType(PendingAction.Type.DailyBonusReward, DailyBonusRewardAction.getCreator());
		PendingAction.registerActionType(PendingAction.Type.UnlimitedLivesGift, UnlimitedLivesGiftAction.getCreator());
		PendingAction.registerActionType(PendingAction.Type.ChangeNickname, ChangeNicknameAction.getCreator());
		PendingAction.registerActionType(PendingAction.Type.FinishDay, FinishDayAction.getCreator());
		PendingAction.registerActionType(PendingAction.Type.PrizeForTask, PrizeForTaskAction.getCreator());
		PendingAction.registerActionType(PendingAction.Type.RewardedVideo, RewardedVideoAction.getCreator());
		PendingAction.registerActionType(PendingAction.Type.GrowUpEventGift, GrowUpEventGiftAction.getCreator());
		PendingAction.registerActionType(PendingAction.Type.GrowUpEventStart, GrowUpEventStartAction.getCreator());
		PendingAction.registerActionType(PendingAction.Type.PiggyStartEvent, PiggyStartEventAction.getCreator());
		PendingAction.registerActionType(PendingAction.Type.PiggyFinishEvent, PiggyFinishEventAction.getCreator());
	}

	/// <summary>
	/// Binds the queue to this player. A queue kept for a player made on the device is carried over
	/// to the server's player that replaces it, in this run or a later one, so nothing done offline
	/// before the first sign-in is lost. By then Api.updatePlayer has stored the server's player in
	/// place of the device's one, so the device player's id is kept on the device for this.
	/// </summary>
	public void setPlayerId(string playerId)
	{
		if (string.IsNullOrEmpty(playerId) || playerId == _player_id)
			return;

		_player_id = playerId;
		_holder = null;
		PendingActions_PlayerHolder holder = getHolder();

		string offline_id = KeyValue.readString(STORAGE_OFFLINE_PLAYER_ID);
		bool offline = ApiOnline.isOfflinePlayerId(playerId);
		if (offline || !string.IsNullOrEmpty(offline_id))
		{
			KeyValue.writeString(STORAGE_OFFLINE_PLAYER_ID, offline ? playerId : string.Empty);
			KeyValue.flush();
		}
		if (offline || string.IsNullOrEmpty(offline_id))
			return;

		// The device player's queue was saved signed for that player.
		SecuredKeyValue.init(offline_id);
		PendingActions_PlayerHolder previous = PendingActions_PlayerHolder.getFromStorage(offline_id);
		SecuredKeyValue.init(playerId);
		if (previous != null && previous.hasPendingActions())
		{
			holder.returnPendingActions(previous.takePendingActions());
			new PendingActions_PlayerHolder(offline_id).save();
		}
	}

	/// <summary>
	/// Replays the queued actions onto a player just read from the server, which has not seen them
	/// yet.
	/// </summary>
	public void updatePlayer(Player player)
	{
		getHolder().updatePlayer(player);
	}

	/// <summary>
	/// Applies the action to the current player, stores it, and sends it with the next request; if
	/// none goes out this frame, a request of its own carries it.
	/// </summary>
	public void addAction(PendingAction action)
	{
		getHolder().addAction(action);
		planDelivery(0f);
	}

	public List<PendingAction> takePendingActions()
	{
		return getHolder().takePendingActions();
	}

	public void returnPendingActions(List<PendingAction> list)
	{
		getHolder().returnPendingActions(list);
	}

	public void confirmDelivery()
	{
		getHolder().confirmDelivery();
	}

	/// <summary>
	/// A request round is over. Actions that are queued again (refused or added meanwhile) are sent
	/// a little later.
	/// </summary>
	public void confirmPendingActionsDelivered()
	{
		_sending = false;
		if (getHolder().hasPendingActions())
		{
			planDelivery(RETRY_SECONDS);
		}
	}

	public bool hasPendingActions()
	{
		return getHolder().hasPendingActions();
	}

	public int getPendingCount()
	{
		return getHolder().getPendingCount();
	}

	/// <summary>
	/// Sends the queue now with a request of its own, when online and nothing is on the way.
	/// </summary>
	public void sendPendingActions()
	{
		if (_sending || !ApiOnline.isOnline || !getHolder().hasPendingActions())
			return;

		_sending = true;
		Api.Instance.apiAuthRequest(SYNC_URL, new JSONObject(), delegate(bool success, JSONType result)
		{
			if (!success)
				Debug.LogWarning("[PendingActions] Delivery failed, queued=" + getPendingCount());
		});
	}

	void planDelivery(float seconds)
	{
		if (_delivery_planned || !ApiOnline.isOnline)
			return;

		_delivery_planned = true;
		CallbackVoid send = delegate
		{
			_delivery_planned = false;
			// The instance may have been dropped by a relogin meanwhile.
			if (_instance == this)
				sendPendingActions();
		};
		if (seconds > 0f)
			EachSecond.waitSeconds(seconds, send);
		else
			EachSecond.onNextFrame(send);
	}

	/// <summary>
	/// The holder of the bound player, read from storage the first time, or a new empty one.
	/// </summary>
	PendingActions_PlayerHolder getHolder()
	{
		if (_holder == null)
		{
			if (!string.IsNullOrEmpty(_player_id))
				_holder = PendingActions_PlayerHolder.getFromStorage(_player_id);
			if (_holder == null)
				_holder = new PendingActions_PlayerHolder(_player_id);
			// The stored form does not hold the id, and the holder saves under it.
			_holder.playerId = _player_id;
		}
		return _holder;
	}

	/// <summary>
	/// Forgets the bound player; the next sign-in binds the queue again.
	/// </summary>
	public static void relogin()
	{
		_instance = null;
	}

	#region Singleton

	private static ApiPendingActions _instance = null;

	public static ApiPendingActions Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new ApiPendingActions();
			}
			return _instance;
		}
	}

	#endregion
}
