/// <summary>
/// The grow-up event: for Event_Duration_MS from its start, every Levels_Per_Gift levels passed
/// give a gift, Gifts_Count at most, while the animal in the nest grows up. The event state is in
/// the Player (growUpEventLevel: the next level when it started; growUpEventStart: its start on
/// the server's clock; growUpEventGiftLevel: the next level when the last gift came), changed
/// through GrowUpEventStartAction and GrowUpEventGiftAction. A new event can start from
/// Min_Level, once the previous one is over by Pause_Between_Events_MS.
/// </summary>
public class GrowUpEventManager
{
	public const int Min_Level = 20;
	public const int Levels_Per_Gift = 3;
	public const int Gifts_Count = 3;
	public const long Event_Duration_MS = 3 * TimeUtilsMS.MILLIS_IN_DAY;
	public const long Pause_Between_Events_MS = 7 * TimeUtilsMS.MILLIS_IN_DAY;

	private const string Pricelist_Prefix = "growup_gift_";

	/// <summary>
	/// Client time at which the current (or last) event ends; 0 before any event.
	/// </summary>
	public long growUpEventEnd
	{
		get
		{
			Player player = Api.Instance.currentPlayer;
			if (player.growUpEventStart <= 0)
				return 0;
			return Api.Instance.serverTimeToClient(player.growUpEventStart + Event_Duration_MS);
		}
	}

	/// <summary>
	/// Runs on every login; the state is all in the Player.
	/// </summary>
	public void init()
	{
	}

	public bool isGrowUpEventNow()
	{
		Player player = Api.Instance.currentPlayer;
		return player.growUpEventStart > 0 && TimeUtilsMS.Now < growUpEventEnd;
	}

	public bool canStartGrowUpEvent()
	{
		if (isGrowUpEventNow() || LevelManager.Instance.playerNextLevel < Min_Level)
			return false;
		Player player = Api.Instance.currentPlayer;
		return player.growUpEventStart <= 0 || TimeUtilsMS.Now >= growUpEventEnd + Pause_Between_Events_MS;
	}

	public void startGrowUpEvent()
	{
		GrowUpEventStartAction action = new GrowUpEventStartAction();
		action.growUpEventLevel = LevelManager.Instance.playerNextLevel;
		action.growUpEventTime = Api.Instance.clientTimeToServer(TimeUtilsMS.Now);
		ApiPendingActions.Instance.addAction(action);
		AnalyticsManager.Instance.logGrowUpEvent(AnalyticsManager.GrowUp.StartEvent);
	}

	/// <summary>
	/// Levels passed since the event started.
	/// </summary>
	public int getPassedLevels()
	{
		Player player = Api.Instance.currentPlayer;
		return System.Math.Max(0, LevelManager.Instance.playerNextLevel - player.growUpEventLevel);
	}

	/// <summary>
	/// Gifts taken in this event, 0..Gifts_Count.
	/// </summary>
	public int getGiftNumber()
	{
		Player player = Api.Instance.currentPlayer;
		int levels = player.growUpEventGiftLevel - player.growUpEventLevel;
		if (levels <= 0)
			return 0;
		return System.Math.Min(Gifts_Count, levels / Levels_Per_Gift);
	}

	/// <summary>
	/// True right after the level that gave a gift was passed, until another level is passed.
	/// </summary>
	public bool isGiftTime()
	{
		Player player = Api.Instance.currentPlayer;
		return isGrowUpEventNow()
			&& player.growUpEventGiftLevel > player.growUpEventLevel
			&& player.growUpEventGiftLevel == LevelManager.Instance.playerNextLevel;
	}

	/// <summary>
	/// The level whose pass gave the last gift.
	/// </summary>
	public int getGiftLevel()
	{
		return Api.Instance.currentPlayer.growUpEventGiftLevel - 1;
	}

	/// <summary>
	/// Called when a level is passed for the first time: gives the next gift when it is due.
	/// </summary>
	public void onLevelPassed()
	{
		if (!isGrowUpEventNow())
			return;
		int passed = getPassedLevels();
		int gift_number = passed / Levels_Per_Gift;
		if (passed == 0 || passed % Levels_Per_Gift != 0 || gift_number > Gifts_Count || gift_number <= getGiftNumber())
			return;

		GrowUpEventGiftAction action = new GrowUpEventGiftAction();
		action.gift = getGift(gift_number);
		action.giftLevel = passed;
		action.transactionTime = Api.Instance.clientTimeToServer(TimeUtilsMS.Now);
		ApiPendingActions.Instance.addAction(action);
	}

	/// <summary>
	/// The gift number n (1..Gifts_Count): the inner price-list entry "growup_gift_n" when there is
	/// one, otherwise coins growing with n and, for the last, an hour of unlimited lives.
	/// </summary>
	public BonusGift getGift(int number)
	{
		Purchase listed = PricelistManager.Instance.pricelist != null
			? PricelistManager.Instance.pricelist.getInnterPurchaseById(Pricelist_Prefix + number)
			: null;
		if (listed != null && listed.gift != null)
			return listed.gift;

		BonusGift gift = new BonusGift();
		gift.coins = 100 * number;
		if (number >= Gifts_Count)
			gift.unlimitedLivesTime = TimeUtilsMS.MILLIS_IN_HOUR;
		gift.title = Translation._("Animal gift");
		return gift;
	}

	#region Singleton

	private static GrowUpEventManager _instance;

	public static GrowUpEventManager Instance
	{
		get
		{
			if (_instance == null)
				_instance = new GrowUpEventManager();
			return _instance;
		}
	}

	#endregion
}
