using System;
using Sources.Managers.PushNotifications;

/// <summary>
/// The daily prize wheel: once a calendar day (the device's local day) the player spins it and
/// gets the gift of the sector it stops on. The gift goes through a DailyBonusRewardAction; the
/// time it was taken is kept per player in KeyValue. The gift of sector N is the inner price-list
/// entry "daily_bonus_N" when the list has one, otherwise the wheel's own table below.
/// </summary>
public class DailyBonusManager
{
	public const int Sectors = 8;

	private const string Usage_Key_Prefix = "dailybonus.used.";
	private const string Pricelist_Prefix = "daily_bonus_";

	/// <summary>
	/// Sector (1..8, as the wheel numbers them), its weight in the draw, and its gift: coins,
	/// boosters, and unlimited lives in hours. Sector 8 is the jackpot.
	/// </summary>
	private class SectorGift
	{
		public int weight;
		public int coins;
		public Booster[] boosters = new Booster[0];
		public int lifeHours;
	}

	private static readonly SectorGift[] Sector_Gifts = {
		new SectorGift { weight = 20, coins = 50 },
		new SectorGift { weight = 15, boosters = new[] { Booster.Bomb } },
		new SectorGift { weight = 15, boosters = new[] { Booster.Stripes } },
		new SectorGift { weight = 15, boosters = new[] { Booster.Shuffle } },
		new SectorGift { weight = 10, boosters = new[] { Booster.Start_Moves5 } },
		new SectorGift { weight = 10, coins = 100 },
		new SectorGift { weight = 12, boosters = new[] { Booster.Swipe } },
		new SectorGift { weight = 3, coins = 300, lifeHours = 2,
			boosters = new[] { Booster.Bomb, Booster.Stripes, Booster.Start_Super } },
	};

	/// <summary>
	/// Client time (milliseconds) the current player last took the bonus; 0 if never.
	/// </summary>
	public long dailyBonusTimeUsage { get; private set; }

	private string _player_id;

	/// <summary>
	/// Runs on every login: reads when the player now signed in last took the bonus.
	/// </summary>
	public void init()
	{
		_player_id = Api.Instance.currentPlayer.playerId ?? string.Empty;
		dailyBonusTimeUsage = KeyValue.readLong(Usage_Key_Prefix + _player_id);
	}

	/// <summary>
	/// True when the bonus was not yet taken on the current local day.
	/// </summary>
	public bool isDailyBonusTime()
	{
		if (dailyBonusTimeUsage <= 0)
			return true;
		DateTime used = TimeUtilsMS.timestampToDateTime(dailyBonusTimeUsage).ToLocalTime().Date;
		DateTime today = TimeUtilsMS.timestampToDateTime(TimeUtilsMS.Now).ToLocalTime().Date;
		return used < today;
	}

	/// <summary>
	/// Draws the sector the wheel stops on, 1..8, by the sectors' weights.
	/// </summary>
	public int getDailyBonusSector()
	{
		int total = 0;
		foreach (SectorGift gift in Sector_Gifts)
			total += gift.weight;
		int roll = UnityEngine.Random.Range(0, total);
		for (int i = 0; i < Sector_Gifts.Length; i++)
		{
			roll -= Sector_Gifts[i].weight;
			if (roll < 0)
				return i + 1;
		}
		return Sectors;
	}

	/// <summary>
	/// The gift of a sector (1..8); null for a sector out of range.
	/// </summary>
	public BonusGift getSectorGift(int sector)
	{
		if (sector < 1 || sector > Sectors)
			return null;

		Purchase listed = PricelistManager.Instance.pricelist != null
			? PricelistManager.Instance.pricelist.getInnterPurchaseById(Pricelist_Prefix + sector)
			: null;
		if (listed != null && listed.gift != null)
			return listed.gift;

		SectorGift table = Sector_Gifts[sector - 1];
		BonusGift result = new BonusGift();
		result.coins = table.coins;
		foreach (Booster booster in table.boosters)
			result.boosters[booster] = 1;
		result.unlimitedLivesTime = table.lifeHours * TimeUtilsMS.MILLIS_IN_HOUR;
		result.title = Translation._("Daily Bonus");
		return result;
	}

	/// <summary>
	/// Gives the gift once for the day; a second call on the same day gives nothing.
	/// </summary>
	public void getDailyBonusReward(BonusGift gift)
	{
		if (gift == null || !isDailyBonusTime())
			return;

		long now = TimeUtilsMS.Now;
		DailyBonusRewardAction action = new DailyBonusRewardAction();
		action.gift = gift;
		action.transactionTime = Api.Instance.clientTimeToServer(now);
		action.timeDiff = now - action.transactionTime;

		dailyBonusTimeUsage = now;
		KeyValue.writeLong(Usage_Key_Prefix + _player_id, now);
		ApiPendingActions.Instance.addAction(action);
		// The next day's bonus is announced by a push.
		PushNotificationsManager.scheduleDailyBonusNotification();
	}

	#region Singleton

	private static DailyBonusManager _instance;

	public static DailyBonusManager Instance
	{
		get
		{
			if (_instance == null)
				_instance = new DailyBonusManager();
			return _instance;
		}
	}

	#endregion
}
