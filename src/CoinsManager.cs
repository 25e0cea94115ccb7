using System;

/// <summary>
/// The player's coins, as the Player holds them. Spending goes through the pending actions, which
/// change the Player at once and tell the server later; signalOnCoinsUpdated reports every change
/// of the count.
/// </summary>
public class CoinsManager
{
	public readonly SignalInt signalOnCoinsUpdated = new SignalInt();

	private Api _listened_api;
	private int _last_coins = -1;

	public int coinsQuantity
	{
		get { return Api.Instance.currentPlayer.coins; }
	}

	/// <summary>
	/// Runs on every login: follows the updates of the player now signed in.
	/// </summary>
	public void init()
	{
		// A relogin makes a new Api, whose signal is listened to afresh.
		if (_listened_api != Api.Instance)
		{
			_listened_api = Api.Instance;
			_listened_api.signalPlayerUpdated.AddListener(onPlayerUpdated);
		}
		_last_coins = -1;
		onPlayerUpdated(Api.Instance.currentPlayer);
	}

	public bool isEnoughCoinsForProduct(InnerProduct product)
	{
		return coinsQuantity >= product.coinsPrice;
	}

	/// <summary>
	/// Spends coins without waiting for the server: false when the player has fewer.
	/// </summary>
	public void useCoinsOffline(PurchaseReferer referer, int coins, Action<bool> callback)
	{
		if (coins < 0 || coins > coinsQuantity)
		{
			callback(false);
			return;
		}
		UseCoinsAction action = new UseCoinsAction();
		action.coins = coins;
		ApiPendingActions.Instance.addAction(action);
		AnalyticsManager.Instance.logInnerMoneyPayment(referer.refererId, 1, coins, "coins", PaymentCategory.Coins, referer.referer, referer.refererId);
		callback(true);
	}

	private void onPlayerUpdated(Player player)
	{
		if (player == null || player.coins == _last_coins)
			return;
		_last_coins = player.coins;
		signalOnCoinsUpdated.Invoke(player.coins);
	}

	#region Singleton

	private static CoinsManager _instance;

	public static CoinsManager Instance
	{
		get
		{
			if (_instance == null)
				_instance = new CoinsManager();
			return _instance;
		}
	}

	#endregion
}
