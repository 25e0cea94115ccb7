using Sources.common.analytics;
using UnityEngine;

namespace Sources.Economics.PiggyEvent
{
	/// <summary>
	/// The piggy bank event: for Event_Duration_MS from its start, every level won for the first
	/// time puts Coins_Per_Level piggy coins in the bank, up to Max_Coins. From Min_Coins_To_Buy the
	/// player may buy the bank (the "piggy_bank" store product) and so break it: its coins are then
	/// a pending reward, shown flying into the counter, and handed over when the event is finished.
	/// The event lives in the Player (piggyStart on the server's clock, piggyCoins, piggyFinished,
	/// piggyPass) and changes through PiggyStartEventAction, LevelPassedAction and
	/// PiggyFinishEventAction; a bought bank whose coins are not handed over yet is marked in
	/// KeyValue.
	/// </summary>
	public class PiggyEventManager
	{
		public const int Min_Level = 10;
		public const int Coins_Per_Level = 100;
		public const int Min_Coins_To_Buy = 1000;
		public const int Max_Coins = 3000;
		public const long Event_Duration_MS = 3 * TimeUtilsMS.MILLIS_IN_DAY;
		public const long Pause_Between_Events_MS = 4 * TimeUtilsMS.MILLIS_IN_DAY;

		private const string Reward_Key_Prefix = "piggy.reward.";

		/// <summary>
		/// Piggy coins the level being played gives when won, fixed when it starts.
		/// </summary>
		private int _level_coins;

		public int piggyCoins
		{
			get { return Api.Instance.currentPlayer.piggyCoins; }
		}

		/// <summary>
		/// Client time at which the current (or last) event ends; 0 before any event.
		/// </summary>
		public long piggyEventEnd
		{
			get
			{
				Player player = Api.Instance.currentPlayer;
				if (player.piggyStart <= 0)
					return 0;
				return Api.Instance.serverTimeToClient(player.piggyStart + Event_Duration_MS);
			}
		}

		/// <summary>
		/// Runs on every login; the state is in the Player.
		/// </summary>
		public void init()
		{
			_level_coins = 0;
		}

		public bool isPiggyEventActive()
		{
			Player player = Api.Instance.currentPlayer;
			return player.piggyStart > 0 && !player.piggyFinished && TimeUtilsMS.Now < piggyEventEnd;
		}

		public bool hasEnoughPiggyCoins()
		{
			return piggyCoins >= Min_Coins_To_Buy;
		}

		public bool hasMaximumPiggyCoins()
		{
			return piggyCoins >= Max_Coins;
		}

		/// <summary>
		/// The bank of the current event was bought and its coins are not handed over yet.
		/// </summary>
		public bool hasValidPendingReward()
		{
			Player player = Api.Instance.currentPlayer;
			return player.piggyStart > 0 && !player.piggyFinished && player.piggyCoins > 0
				&& KeyValue.readLong(rewardKey()) == player.piggyStart;
		}

		/// <summary>
		/// An event over (finished or out of time) for Pause_Between_Events_MS, or none yet, and the
		/// player far enough in the game.
		/// </summary>
		public bool canStartPiggyEvent()
		{
			if (LevelManager.Instance.playerNextLevel < Min_Level || isPiggyEventActive() || hasValidPendingReward())
				return false;
			Player player = Api.Instance.currentPlayer;
			return player.piggyStart <= 0 || TimeUtilsMS.Now >= piggyEventEnd + Pause_Between_Events_MS;
		}

		public void startPiggyEvent()
		{
			PiggyStartEventAction action = new PiggyStartEventAction();
			action.piggyStart = Api.Instance.clientTimeToServer(TimeUtilsMS.Now);
			ApiPendingActions.Instance.addAction(action);
			AnalyticsManager.Instance.logPiggyBankEvent(PiggyBankAnalyticsEvents.EventStart);
		}

		/// <summary>
		/// An event out of time whose bank was not bought ends, and its coins are lost.
		/// </summary>
		public bool finishExpiredEvent()
		{
			Player player = Api.Instance.currentPlayer;
			if (player.piggyStart <= 0 || player.piggyFinished || TimeUtilsMS.Now < piggyEventEnd || hasValidPendingReward())
				return false;
			finish(false);
			return true;
		}

		/// <summary>
		/// The bank was bought: its coins become the pending reward.
		/// </summary>
		public void onPiggyBankPurchased()
		{
			KeyValue.writeLong(rewardKey(), Api.Instance.currentPlayer.piggyStart);
			AnalyticsManager.Instance.logPiggyBankEvent(PiggyBankAnalyticsEvents.BuyOutSuccess);
		}

		/// <summary>
		/// Hands the coins of a bought bank over to the player and ends the event.
		/// </summary>
		public void collectPendingReward()
		{
			if (!hasValidPendingReward())
				return;
			finish(true);
			KeyValue.deleteKey(rewardKey());
		}

		public void onLevelStart()
		{
			_level_coins = 0;
			if (isPiggyEventActive() && !hasValidPendingReward())
				_level_coins = Mathf.Clamp(Max_Coins - piggyCoins, 0, Coins_Per_Level);
		}

		public int getGeneratedPiggyCoinsForLevel()
		{
			return _level_coins;
		}

		/// <summary>
		/// A won level put its coins in the bank. The coins only grow within an event, so the bank
		/// first holding enough to buy it out, and becoming full, are each logged once.
		/// </summary>
		public void onPiggyCoinsAdded(int coins)
		{
			if (piggyCoins - coins < Min_Coins_To_Buy && hasEnoughPiggyCoins())
				AnalyticsManager.Instance.logPiggyBankEvent(PiggyBankAnalyticsEvents.EnoughCoinsReached);
			if (piggyCoins - coins < Max_Coins && hasMaximumPiggyCoins())
				AnalyticsManager.Instance.logPiggyBankEvent(PiggyBankAnalyticsEvents.BecameFullBank);
		}

		private void finish(bool broken)
		{
			PiggyFinishEventAction action = new PiggyFinishEventAction();
			action.piggyStart = Api.Instance.currentPlayer.piggyStart;
			action.broken = broken;
			ApiPendingActions.Instance.addAction(action);
		}

		private string rewardKey()
		{
			return Reward_Key_Prefix + Api.Instance.currentPlayer.playerId;
		}

		#region Singleton

		private static PiggyEventManager _instance;

		public static PiggyEventManager Instance
		{
			get
			{
				if (_instance == null)
					_instance = new PiggyEventManager();
				return _instance;
			}
		}

		#endregion
	}
}
