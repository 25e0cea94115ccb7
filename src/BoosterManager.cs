using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The player's boosters: how many of each the Player holds (Player.boosters, indexed by the
/// booster's server id), spending them through the pending actions, the starting boosters chosen
/// before a level (kept in KeyValue), and the shop rows.
/// The board's booster panel calls selectBooster when a booster button is pressed, and the board
/// calls useBooster once a booster has been applied.
/// </summary>
public class BoosterManager
{
	private const string Active_Boosters_Key = "boosters.active";
	private const string Hint_Shown_Key = "boosters.hint.shown";
	private const long Hint_Interval_MS = TimeUtilsMS.MILLIS_IN_DAY;

	private static readonly List<Booster> Starting_Boosters = new List<Booster> {
		Booster.Start_Moves5, Booster.Start_BombStripe, Booster.Start_Super
	};

	/// <summary>
	/// A booster was chosen on the board and the player has one.
	/// </summary>
	public readonly SignalBooster signalBoosterSelected = new SignalBooster();
	/// <summary>
	/// A booster was chosen on the board but the player has none: the shop should open.
	/// </summary>
	public readonly SignalBooster signalInitiateBoosterBuyPopUp = new SignalBooster();
	/// <summary>
	/// A booster was spent on the board.
	/// </summary>
	public readonly SignalBooster signalBoosterUsed = new SignalBooster();
	public readonly SignalBoosterQuantity signalBoosterQuantityChanged = new SignalBoosterQuantity();

	private Api _listened_api;
	private readonly Dictionary<Booster, int> _known_quantities = new Dictionary<Booster, int>();

	/// <summary>
	/// Runs on every login: follows the updates of the player now signed in, so that boosters given
	/// by gifts and purchases reach the buttons.
	/// </summary>
	public void init()
	{
		if (_listened_api != Api.Instance)
		{
			_listened_api = Api.Instance;
			_listened_api.signalPlayerUpdated.AddListener(delegate (Player player) { notifyChangedQuantities(); });
		}
		_known_quantities.Clear();
		notifyChangedQuantities();
	}

	public int getServerIdByBooster(Booster booster)
	{
		return (int)booster;
	}

	public int getBoosterQuantity(Booster booster)
	{
		List<int> boosters = Api.Instance.currentPlayer.boosters;
		int id = getServerIdByBooster(booster);
		if (boosters == null || id >= boosters.Count)
			return 0;
		return boosters[id];
	}

	public List<Booster> getStartingBoosters()
	{
		return new List<Booster>(Starting_Boosters);
	}

	public bool isStartingBooster(Booster booster)
	{
		return Starting_Boosters.Contains(booster);
	}

	/// <summary>
	/// The starting boosters chosen for the last level started; a new list each time.
	/// </summary>
	public List<Booster> getActiveBoosters()
	{
		List<Booster> result = new List<Booster>();
		string stored = KeyValue.readString(Active_Boosters_Key, string.Empty);
		foreach (string part in stored.Split(','))
		{
			int value;
			if (int.TryParse(part, out value) && System.Enum.IsDefined(typeof(Booster), value))
				result.Add((Booster)value);
		}
		return result;
	}

	public void setActiveBoosters(List<Booster> boosters)
	{
		List<string> parts = new List<string>();
		foreach (Booster booster in boosters)
			parts.Add(((int)booster).ToString());
		KeyValue.writeString(Active_Boosters_Key, string.Join(",", parts));
	}

	/// <summary>
	/// Spends one of each booster in the list (a booster listed twice is spent twice), or nothing
	/// when the player lacks any of them.
	/// </summary>
	public bool useMultipleBoosters(List<Booster> boosters)
	{
		Dictionary<Booster, int> needed = new Dictionary<Booster, int>();
		foreach (Booster booster in boosters)
		{
			int count;
			needed.TryGetValue(booster, out count);
			needed[booster] = count + 1;
		}
		foreach (KeyValuePair<Booster, int> pair in needed)
		{
			if (getBoosterQuantity(pair.Key) < pair.Value)
				return false;
		}
		if (boosters.Count == 0)
			return true;

		UseBoosterAction action = new UseBoosterAction();
		foreach (Booster booster in boosters)
			action.useBooster(getServerIdByBooster(booster));
		ApiPendingActions.Instance.addAction(action);
		notifyChangedQuantities();
		return true;
	}

	/// <summary>
	/// A booster button on the board was pressed.
	/// </summary>
	public void selectBooster(Booster booster)
	{
		if (getBoosterQuantity(booster) > 0)
			signalBoosterSelected.Invoke(booster);
		else
			signalInitiateBoosterBuyPopUp.Invoke(booster);
	}

	/// <summary>
	/// A booster was applied on the board: one is spent.
	/// </summary>
	public bool useBooster(Booster booster)
	{
		if (!useMultipleBoosters(new List<Booster> { booster }))
			return false;
		signalBoosterUsed.Invoke(booster);
		return true;
	}

	public BoosterInfo getBoosterDescription(Booster booster)
	{
		return ProductId.getBoosterInfo(booster);
	}

	/// <summary>
	/// The shop rows of a booster, cheapest pack first. The saving of a pack is measured against the
	/// price of the first pack per booster; the second pack is marked popular.
	/// </summary>
	public List<BoosterPurchase> getBoosterPrice(Booster booster)
	{
		List<BoosterPurchase> result = new List<BoosterPurchase>();
		List<InnerProduct> products = ProductId.getBoosterPurhcases(booster);
		if (products == null)
			return result;

		BoosterInfo info = ProductId.getBoosterInfo(booster);
		float unit_price = 0;
		for (int i = 0; i < products.Count; i++)
		{
			InnerProduct product = products[i];
			int quantity = 0;
			if (product.boosterBenefits != null)
				product.boosterBenefits.TryGetValue(booster, out quantity);

			BoosterPurchase purchase = new BoosterPurchase();
			purchase.boosterInfo = info;
			purchase.product = product;
			purchase.boosterQuantity = quantity;
			purchase.isPopular = i == 1;
			if (i == 0 && quantity > 0)
				unit_price = (float)product.coinsPrice / quantity;
			if (unit_price > 0 && quantity > 0)
				purchase.discount = Mathf.RoundToInt(100f - 100f * product.coinsPrice / (unit_price * quantity));
			result.Add(purchase);
		}
		return result;
	}

	/// <summary>
	/// The booster's icon from the "boosters" resources folder (named after the Booster value).
	/// </summary>
	public Sprite getSpriteByBooster(Booster booster)
	{
		return Resources.Load<Sprite>("boosters/" + booster.ToString());
	}

	/// <summary>
	/// The starting booster the player has most of; the first of the list on a tie.
	/// </summary>
	public Booster getMaxStartingBooster()
	{
		Booster best = Starting_Boosters[0];
		foreach (Booster booster in Starting_Boosters)
		{
			if (getBoosterQuantity(booster) > getBoosterQuantity(best))
				best = booster;
		}
		return best;
	}

	/// <summary>
	/// After a lost level played without starting boosters while the player has some: at most once
	/// a day, and the time it is shown is recorded.
	/// </summary>
	public bool shouldShowStarterBoosterHint()
	{
		if (getActiveBoosters().Count > 0 || getBoosterQuantity(getMaxStartingBooster()) <= 0)
			return false;
		long now = TimeUtilsMS.Now;
		if (now - KeyValue.readLong(Hint_Shown_Key) < Hint_Interval_MS)
			return false;
		KeyValue.writeLong(Hint_Shown_Key, now);
		return true;
	}

	private void notifyChangedQuantities()
	{
		foreach (Booster booster in System.Enum.GetValues(typeof(Booster)))
		{
			int quantity = getBoosterQuantity(booster);
			int known;
			if (_known_quantities.TryGetValue(booster, out known) && known == quantity)
				continue;
			_known_quantities[booster] = quantity;
			signalBoosterQuantityChanged.Invoke(booster, quantity);
		}
	}

	#region Singleton

	private static BoosterManager _instance;

	public static BoosterManager Instance
	{
		get
		{
			if (_instance == null)
				_instance = new BoosterManager();
			return _instance;
		}
	}

	#endregion
}
