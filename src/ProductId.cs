/*
 * Catalogue of purchasable items. Store products bought with real money are named by string
 * constants, grouped in arrays and id-to-position maps, and described by SalePurchaseInfo tables.
 * init configures PaymentProvider.Instance, registers each such product with a category and a
 * fallback USD price, then starts the provider. Coin-priced items come from PricelistManager's
 * price list: lives and moves products are rebuilt on every property read, while booster offers
 * and their BoosterInfo descriptions are built on the first request for each booster and then
 * cached in static dictionaries. Name, icon and table lookups return null for ids they do not
 * know.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ProductId
{	
	/// <summary>
	/// Static pricing data for a store product. Within this class only price is read, by
	/// addSalePurchasesInfo; oldPriceId and discount are filled only in checkInfos.
	/// </summary>
	public class SalePurchaseInfo
	{
		public string oldPriceId;
		public int discount;
		public int price;
	}

	public const string InApp_Coins1 = "coins_10";
	public const string InApp_Coins2 = "coins_20";
	public const string InApp_Coins5 = "coins_55";
	public const string InApp_Coins10 = "coins_110";
	public const string InApp_Coins20 = "coins_250";
	public const string InApp_Coins40 = "coins_510";
	public const string InApp_Coins100 = "coins_1300";

	public const string InApp_WeekendSale = "weekend_sale";
	public const string InApp_WeekendSale2 = "weekend_sale_2";
	public const string InApp_WeekendSale3 = "weekend_sale_3";
	public const string InApp_WeekendSale4 = "weekend_sale_4";
	public const string InApp_WeekendSale5 = "weekend_sale_5";
	public const string InApp_WeekendSale6 = "weekend_sale_6";

	public const string InApp_StarterPack = "starter_pack_6";
	public const string InApp_SalePack = "sale_pack";
	public const string InApp_PromoSale = "promo_sale";

	public const string InApp_CoinsPack2 = "coinspack_2";
	public const string InApp_CoinsPack7 = "coinspack_7";
	public const string InApp_CoinsPack16 = "coinspack_16";
	public const string InApp_CoinsPack32 = "coinspack_32";
	public const string InApp_CoinsPack55 = "coinspack_55";
	public const string InApp_CoinsPack100 = "coinspack_100";
	public const string InApp_PiggyBank = "piggy_bank";

	public const int StarterPack_Price = 6;

	/// <summary>
	/// Sale ids for the two check tiers. initInApps passes each array to addSalePurchasesInfo,
	/// which registers only the ids that also have a checkInfos entry.
	/// </summary>
	public static readonly string[] higherCheckIds = { "hc_sale_4", "hc_sale_8", "hc_sale_16", "hc_sale_30", "hc_sale_70" };
	public static readonly string[] averageCheckIds = { "ac_sale_2", "ac_sale_3", "ac_sale_4", "ac_sale_7", "ac_sale_9", "ac_sale_13", "ac_sale_19", "ac_sale_27" };
	/// <summary>
	/// Lists the same six ids that initInApps registers with the WeekendSale category.
	/// </summary>
	public static readonly string[] weekendSaleIds = { InApp_WeekendSale, InApp_WeekendSale2, InApp_WeekendSale3, InApp_WeekendSale4, InApp_WeekendSale5, InApp_WeekendSale6 };
	/// <summary>
	/// Zero-based position of each pack id, matching its index in coinsPacksIds; coinsIdsOrder does
	/// the same for inAppIds.
	/// </summary>
	public static readonly Dictionary<string, int> coinsPacksIdsOrder = new Dictionary<string, int>
	{
		{ InApp_CoinsPack2, 0 },
		{ InApp_CoinsPack7, 1 },
		{ InApp_CoinsPack16, 2 },
		{ InApp_CoinsPack32, 3},
		{ InApp_CoinsPack55, 4 },
		{ InApp_CoinsPack100, 5 }
	};

	public static readonly Dictionary<string, int> coinsIdsOrder = new Dictionary<string, int>
	{
		{ InApp_Coins1, 0 },
		{ InApp_Coins2, 1 },
		{ InApp_Coins5, 2 },
		{ InApp_Coins10, 3},
		{ InApp_Coins20, 4},
		{ InApp_Coins40, 5 },
		{ InApp_Coins100, 6 }
	};

	/// <summary>
	/// Both arrays run in ascending price order, the same order the two position maps above encode.
	/// </summary>
	public static readonly string[] inAppIds = { InApp_Coins1, InApp_Coins2, InApp_Coins5, InApp_Coins10, InApp_Coins20, InApp_Coins40, InApp_Coins100 };
	public static readonly string[] coinsPacksIds = { InApp_CoinsPack2, InApp_CoinsPack7, InApp_CoinsPack16, InApp_CoinsPack32, InApp_CoinsPack55, InApp_CoinsPack100 };

	/// <summary>
	/// Sale entries keyed by id. oldPriceId points either at a coins product or at another entry in
	/// this table, so entries can chain: ac_sale_9 leads to ac_sale_13, then ac_sale_19, then
	/// ac_sale_27, and finally coins_510. Whatever resolves oldPriceId therefore meets both kinds
	/// of id.
	/// </summary>
	public static readonly Dictionary<string, SalePurchaseInfo> checkInfos = new Dictionary<string, SalePurchaseInfo>
	{
		{ "hc_sale_4", new SalePurchaseInfo { oldPriceId = InApp_Coins5, discount = 20, price = 4} },
		{ "hc_sale_8", new SalePurchaseInfo { oldPriceId = InApp_Coins10, discount = 20, price = 8} },
		{ "hc_sale_16", new SalePurchaseInfo { oldPriceId = InApp_Coins20, discount = 20, price = 16} },
		{ "hc_sale_30", new SalePurchaseInfo { oldPriceId = InApp_Coins40, discount = 20, price = 30 } },
		{ "hc_sale_70", new SalePurchaseInfo { oldPriceId = InApp_Coins100, discount = 20, price = 70} },
		{ "ac_sale_2", new SalePurchaseInfo { oldPriceId = "ac_sale_3", discount = 30, price = 2} },
		{ "ac_sale_3", new SalePurchaseInfo { oldPriceId = "ac_sale_4", discount = 30, price = 3} },
		{ "ac_sale_4", new SalePurchaseInfo { oldPriceId = InApp_Coins5, discount = 20, price = 4} },
		{ "ac_sale_7", new SalePurchaseInfo { oldPriceId = InApp_Coins10, discount = 30, price = 7} },
		{ "ac_sale_9", new SalePurchaseInfo { oldPriceId = "ac_sale_13", discount = 30, price = 9} },
		{ "ac_sale_13", new SalePurchaseInfo { oldPriceId = "ac_sale_19", discount = 30, price = 13} },
		{ "ac_sale_19", new SalePurchaseInfo { oldPriceId = "ac_sale_27", discount = 30, price = 19} },
		{ "ac_sale_27", new SalePurchaseInfo { oldPriceId = InApp_Coins40, discount = 30, price = 27} }
	};

	/// <summary>
	/// price is a whole number. initInApps separately gives these weekend ids USD defaults 0.01
	/// below it (2 becomes 1.99), so a price change belongs in both places; the same holds for
	/// coinsPacksInfos and coinsInfos.
	/// </summary>
	public static readonly Dictionary<string, SalePurchaseInfo> weekendInfos = new Dictionary<string, SalePurchaseInfo>
	{
		{ InApp_WeekendSale, new SalePurchaseInfo{price = 2} },
		{ InApp_WeekendSale2, new SalePurchaseInfo{price = 5} },
		{ InApp_WeekendSale3, new SalePurchaseInfo{price = 10} },
		{ InApp_WeekendSale4, new SalePurchaseInfo{price = 20} },
		{ InApp_WeekendSale5, new SalePurchaseInfo{price = 40} },
		{ InApp_WeekendSale6, new SalePurchaseInfo{price = 100} }
	};

	public static readonly Dictionary<string, SalePurchaseInfo> coinsPacksInfos = new Dictionary<string, SalePurchaseInfo>
	{
		{ InApp_CoinsPack2, new SalePurchaseInfo {price = 2} },
		{ InApp_CoinsPack7, new SalePurchaseInfo {price = 7} },
		{ InApp_CoinsPack16, new SalePurchaseInfo {price = 16} },
		{ InApp_CoinsPack32, new SalePurchaseInfo {price = 32} },
		{ InApp_CoinsPack55, new SalePurchaseInfo {price = 55} },
	   	{ InApp_CoinsPack100, new SalePurchaseInfo {price = 100} }
	};

	public static readonly Dictionary<string, SalePurchaseInfo> coinsInfos = new Dictionary<string, SalePurchaseInfo>
	{
		{ InApp_Coins1, new SalePurchaseInfo {price = 1} },
		{ InApp_Coins2, new SalePurchaseInfo {price = 2} },
		{ InApp_Coins5, new SalePurchaseInfo {price = 5} },
		{ InApp_Coins10, new SalePurchaseInfo {price = 10} },
		{ InApp_Coins20, new SalePurchaseInfo {price = 20} },
		{ InApp_Coins40, new SalePurchaseInfo {price = 40} },
		{ InApp_Coins100, new SalePurchaseInfo {price = 100} }
	};

	/// <summary>
	/// Translated display name of a coins pack, or null for any id that is not one of the six pack
	/// constants. The ids are compared with ordinary string equality.
	/// </summary>
	public static string coinsPackNameById(string coinsPackId)
	{
		if (coinsPackId == InApp_CoinsPack2)
		{
			return Translation._("Zookeeper Pack");
		}
		else if (coinsPackId == InApp_CoinsPack7)
		{
			return Translation._("Zebra Pack");
		}
		else if (coinsPackId == InApp_CoinsPack16)
		{
			return Translation._("Animals Pack");
		}
		else if (coinsPackId == InApp_CoinsPack32)
		{
			return Translation._("Super Zoo Pack");
		}
		else if (coinsPackId == InApp_CoinsPack55)
		{
			return Translation._("Champion Pack");
		}
		else if (coinsPackId == InApp_CoinsPack100)
		{
			return Translation._("VIP Pack");
		}
		return null;
	}

	/// <summary>
	/// Icon id for a coins pack, numbered 1 to 6 in the same order as coinsPacksIds; null for any
	/// other id.
	/// </summary>
	public static string coinsPackIconIdById(string coinsPackId)
	{
		if (coinsPackId == InApp_CoinsPack2)
		{
			return "coins-pack1";
		}
		else if (coinsPackId == InApp_CoinsPack7)
		{
			return "coins-pack2";
		}
		else if (coinsPackId == InApp_CoinsPack16)
		{
			return "coins-pack3";
		}
		else if (coinsPackId == InApp_CoinsPack32)
		{
			return "coins-pack4";
		}
		else if (coinsPackId == InApp_CoinsPack55)
		{
			return "coins-pack5";
		}
		else if (coinsPackId == InApp_CoinsPack100)
		{
			return "coins-pack6";
		}
		return null;
	}

	/// <summary>
	/// Returns null when the id has no entry; a null id makes Dictionary.ContainsKey throw
	/// ArgumentNullException.
	/// </summary>
	public static SalePurchaseInfo checkInfoById(string id)
	{
		return checkInfos.ContainsKey(id) ? checkInfos[id] : null;
	}

	public static SalePurchaseInfo weekendInfoById(string id)
	{
		return weekendInfos.ContainsKey(id) ? weekendInfos[id] : null;
	}

	/// <summary>
	/// Same lookup as checkInfoById, but against whichever table the caller passes, such as
	/// coinsPacksInfos.
	/// </summary>
	public static SalePurchaseInfo checkPurchaseInfoById(string id, Dictionary<string, ProductId.SalePurchaseInfo> infos)
	{
		return infos.ContainsKey(id) ? infos[id] : null;
	}

	/// <summary>
	/// Every read builds a new InnerProduct and fetches its coin price from the Inner price list at
	/// that moment, so callers never share an instance and always see the current price list. The
	/// other lives and moves properties below follow the same pattern with their own server ids and
	/// categories.
	/// </summary>
	public static InnerProduct RefillLivesSmall
	{
		get
		{
			InnerProduct instance = new InnerProduct();
			instance.serverId = "refill_lives_small";
			instance.coinsPrice = PricelistManager.Instance.getPriceById(instance.serverId, PricelistManager.Type.Inner);
			instance.category = PaymentCategory.Lives;
			return instance;
		}
	}

	public static InnerProduct RefillLivesFull
	{
		get
		{
			InnerProduct instance = new InnerProduct();
			instance.serverId = "refill_lives";
			instance.coinsPrice = PricelistManager.Instance.getPriceById(instance.serverId, PricelistManager.Type.Inner);
			instance.category = PaymentCategory.Lives;
			return instance;
		}
	}

	public static InnerProduct AdditionalMoves
	{
		get
		{
			InnerProduct instance = new InnerProduct();
			instance.serverId = "additional_moves";
			instance.coinsPrice = PricelistManager.Instance.getPriceById(instance.serverId, PricelistManager.Type.Inner);
			instance.category = PaymentCategory.Moves;
			return instance;
		}
	}

	public static InnerProduct AdditionalMovesDiscount
	{
		get
		{
			InnerProduct instance = new InnerProduct();
			instance.serverId = "additional_moves_discount";
			instance.coinsPrice = PricelistManager.Instance.getPriceById(instance.serverId, PricelistManager.Type.Inner);
			instance.category = PaymentCategory.Moves_Discount;
			return instance;
		}
	}

	public static InnerProduct AdditionalMoves2
	{
		get
		{
			InnerProduct instance = new InnerProduct();
			instance.serverId = "additional_moves_2";
			instance.coinsPrice = PricelistManager.Instance.getPriceById(instance.serverId, PricelistManager.Type.Inner);
			instance.category = PaymentCategory.Moves;
			return instance;
		}
	}

	public static InnerProduct AdditionalMoves3
	{
		get
		{
			InnerProduct instance = new InnerProduct();
			instance.serverId = "additional_moves_3";
			instance.coinsPrice = PricelistManager.Instance.getPriceById(instance.serverId, PricelistManager.Type.Inner);
			instance.category = PaymentCategory.Moves;
			return instance;
		}
	}

	public static InnerProduct AdditionalMoves4
	{
		get
		{
			InnerProduct instance = new InnerProduct();
			instance.serverId = "additional_moves_4";
			instance.coinsPrice = PricelistManager.Instance.getPriceById(instance.serverId, PricelistManager.Type.Inner);
			instance.category = PaymentCategory.Moves;
			return instance;
		}
	}

	/// <summary>
	/// Reads the whole Purchase instead of only its price, so that the unlimited-lives time from
	/// its gift comes along too. With no such purchase in the list, the product costs 0 coins and
	/// grants no lives, and toJSON then omits livesDuration.
	/// </summary>
	public static InnerProduct AdditionalMovesNoLivesDiscount
	{
		get
		{
			InnerProduct instance = new InnerProduct();
			instance.serverId = "additional_moves_no_lives_discount";

			PurchasesFromBackend pricelist = PricelistManager.Instance.pricelist;
			Purchase	purchase = pricelist.getInnterPurchaseById(instance.serverId);
			if (purchase!=null)
			{
				instance.coinsPrice = purchase.price;
				instance.unlimitedLivesTime = purchase.gift.unlimitedLivesTime;
			}
			else
			{
				instance.coinsPrice = 0;
				instance.unlimitedLivesTime = 0;
			}

			instance.category = PaymentCategory.Moves_Discount;
			return instance;
		}
	}

	/// <summary>
	/// Per-booster caches filled on the first request. Nothing here clears them, so offers keep the
	/// prices the price list had when each booster was first asked for.
	/// </summary>
	private static readonly Dictionary<Booster, List<InnerProduct>> _booster_purchases = new Dictionary<Booster, List<InnerProduct>>();
	private static readonly Dictionary<Booster, BoosterInfo> _booster_infos = new Dictionary<Booster, BoosterInfo>();

	/// <summary>
	/// The first call for a booster builds its four offers through createBoosterPurchases, which
	/// also fills _booster_infos. A booster without a server prefix gets null, which is cached and
	/// returned on later calls.
	/// </summary>
	public static List<InnerProduct> getBoosterPurhcases(Booster booster)
	{
		if (!_booster_purchases.ContainsKey(booster))
		{
			_booster_purchases.Add(booster, createBoosterPurchases(booster));
		}

		return _booster_purchases[booster];
	}

	/// <summary>
	/// Builds the description lazily and caches it; every Booster value gets an info object, even
	/// one with no texts.
	/// </summary>
	public static BoosterInfo getBoosterInfo(Booster booster)
	{
		if (!_booster_infos.ContainsKey(booster))
		{
			_booster_infos.Add(booster, createBoosterInfo(booster));
		}

		return _booster_infos[booster];
	}

	/// <summary>
	/// Delegates to the PaymentProvider singleton, so results depend on the products initInApps has
	/// added.
	/// </summary>
	public static InAppProduct getInAppProduct(string id)
	{
		return PaymentProvider.Instance.getProduct(id);
	}

	/// <summary>
	/// Null when the payment provider has no product for the id.
	/// </summary>
	public static InAppPrice priceById(string id)
	{
		InAppProduct product = getInAppProduct(id);

		return (product != null) ? product.price : null;
	}

	/// <summary>
	/// Registers each store id with its category and a fallback USD price. Check sale ids take
	/// their prices from checkInfos through addSalePurchasesInfo instead of literal values here.
	/// </summary>
	public static void initInApps(PaymentProvider provider)
	{
		provider.addProduct(InApp_Coins1, InAppProduct.create<PaymentCategory>(PaymentCategory.Coins, 0.99M, "USD"));
		provider.addProduct(InApp_Coins2, InAppProduct.create<PaymentCategory>(PaymentCategory.Coins, 1.99M, "USD"));
		provider.addProduct(InApp_Coins5, InAppProduct.create<PaymentCategory>(PaymentCategory.Coins, 4.99M, "USD"));
		provider.addProduct(InApp_Coins10, InAppProduct.create<PaymentCategory>(PaymentCategory.Coins, 9.99M, "USD"));
		provider.addProduct(InApp_Coins20, InAppProduct.create<PaymentCategory>(PaymentCategory.Coins, 19.99M, "USD"));
		provider.addProduct(InApp_Coins40, InAppProduct.create<PaymentCategory>(PaymentCategory.Coins, 39.99M, "USD"));
		provider.addProduct(InApp_Coins100, InAppProduct.create<PaymentCategory>(PaymentCategory.Coins, 99.99M, "USD"));
		provider.addProduct(InApp_WeekendSale, InAppProduct.create<PaymentCategory>(PaymentCategory.WeekendSale, 1.99M, "USD"));
		provider.addProduct(InApp_WeekendSale2, InAppProduct.create<PaymentCategory>(PaymentCategory.WeekendSale, 4.99M, "USD"));
		provider.addProduct(InApp_WeekendSale3, InAppProduct.create<PaymentCategory>(PaymentCategory.WeekendSale, 9.99M, "USD"));
		provider.addProduct(InApp_WeekendSale4, InAppProduct.create<PaymentCategory>(PaymentCategory.WeekendSale, 19.99M, "USD"));
		provider.addProduct(InApp_WeekendSale5, InAppProduct.create<PaymentCategory>(PaymentCategory.WeekendSale, 39.99M, "USD"));
		provider.addProduct(InApp_WeekendSale6, InAppProduct.create<PaymentCategory>(PaymentCategory.WeekendSale, 99.99M, "USD"));
		// The starter pack and promo sale share the Transaction_1 category, while the sale pack
		// uses SeasonalSale.
		provider.addProduct(InApp_StarterPack, InAppProduct.create<PaymentCategory>(PaymentCategory.Transaction_1, 5.99M, "USD"));
		provider.addProduct(InApp_SalePack, InAppProduct.create<PaymentCategory>(PaymentCategory.SeasonalSale, 5.99M, "USD"));
		provider.addProduct(InApp_PromoSale, InAppProduct.create<PaymentCategory>(PaymentCategory.Transaction_1, 0.99M, "USD"));
		addSalePurchasesInfo(PaymentCategory.AverageCheck, averageCheckIds, provider);
		addSalePurchasesInfo(PaymentCategory.HigherCheck, higherCheckIds, provider);
		provider.addProduct(InApp_CoinsPack2, InAppProduct.create<PaymentCategory>(PaymentCategory.CoinsPack, 1.99M, "USD"));
		provider.addProduct(InApp_CoinsPack7, InAppProduct.create<PaymentCategory>(PaymentCategory.CoinsPack, 6.99M, "USD"));
		provider.addProduct(InApp_CoinsPack16, InAppProduct.create<PaymentCategory>(PaymentCategory.CoinsPack, 15.99M, "USD"));
		provider.addProduct(InApp_CoinsPack32, InAppProduct.create<PaymentCategory>(PaymentCategory.CoinsPack, 31.99M, "USD"));
		provider.addProduct(InApp_CoinsPack55, InAppProduct.create<PaymentCategory>(PaymentCategory.CoinsPack, 54.99M, "USD"));
		provider.addProduct(InApp_CoinsPack100, InAppProduct.create<PaymentCategory>(PaymentCategory.CoinsPack, 99.99M, "USD"));

		// The piggy bank shares the Coins category with the plain coin products.
		provider.addProduct(InApp_PiggyBank, InAppProduct.create<PaymentCategory>(PaymentCategory.Coins, 5.99M, "USD"));
	}

	/// <summary>
	/// Runs configure first, then registers all products, then calls init, so the provider is
	/// started only after it holds its parameters and the full product list.
	/// </summary>
	public static void init()
	{
		PaymentProvider instance = PaymentProvider.Instance;

		PaymentProvider.Params @params = new PaymentProvider.Params();
		@params.googlePlayPublicKey = "GOOGLE_PLAY_PUBLIC_KEY";
		@params.storePrefix = string.Empty;

		instance.configure(@params);
		initInApps(instance);

		instance.init();
	}

	/// <summary>
	/// The store price is the whole-number check price minus 0.01, so hc_sale_8 with price 8
	/// registers at 7.99 USD. Ids missing from checkInfos are skipped without notice.
	/// </summary>
	private static void addSalePurchasesInfo(PaymentCategory category, string[] ids, PaymentProvider provider)
	{
		foreach (string id in ids)
		{
			if (checkInfos.ContainsKey(id))
			{
				provider.addProduct(id, InAppProduct.create<PaymentCategory>(category, checkInfos[id].price - 0.01M, "USD"));
			}
		}
	}

	/// <summary>
	/// count comes from the gift's booster dictionary. With one entry it is that entry's value;
	/// with several it is whichever value the enumeration yields last; with none, or with a null
	/// dictionary, it stays 0. The granted booster is always info.booster, whatever key the gift
	/// uses.
	/// </summary>
	private static InnerProduct createBoosterProduct(BoosterInfo info, Purchase item)
	{
		InnerProduct instance = new InnerProduct();

		Dictionary<Booster, int> dict = item.gift.boosters;

		int count = 0;
		if (dict!=null && item.gift.boosters.Count > 0)
        {			
			foreach (int value in dict.Values)
			{
				count = value;
			}
		}
		instance.confirmationInfo = info.createConfirmation(count);
		instance.category = PaymentCategory.Boosters;
		instance.coinsPrice = item.price;
		instance.serverId = item.id;
		// addBoosterQuantity records the count even when it is 0, so boosterBenefits is never null
		// for these products.
		instance.addBoosterQuantity(info.booster, count);

		return instance;
	}

	/// <summary>
	/// Builds four offers from the price-list ids prefix + _x1, _x3, _x9 and _x18, in that order;
	/// for the prefix bomb the first is bomb_x1. The granted quantity comes from each purchase's
	/// gift, not from the suffix.
	/// </summary>
	private static List<InnerProduct> defineBooster(BoosterInfo info, string server_id)
	{
		List<InnerProduct> result = new List<InnerProduct>();

		PurchasesFromBackend pricelist = PricelistManager.Instance.pricelist;

		result.Add(createBoosterProduct(info, pricelist.getInnterPurchaseById(server_id + "_x1")));
		result.Add(createBoosterProduct(info, pricelist.getInnterPurchaseById(server_id + "_x3")));
		result.Add(createBoosterProduct(info, pricelist.getInnterPurchaseById(server_id + "_x9")));
		result.Add(createBoosterProduct(info, pricelist.getInnterPurchaseById(server_id + "_x18")));

		return result;
	}

	/// <summary>
	/// Maps each booster to its server id prefix; Start_BombStripe uses start_bomb. Any other
	/// Booster value returns null.
	/// </summary>
	private static List<InnerProduct> createBoosterPurchases(Booster booster)
	{
		BoosterInfo info = getBoosterInfo(booster);

		if (booster == Booster.Bomb)
		{
			return defineBooster(info, "bomb");
		}
		else if (booster == Booster.Stripes)
		{
			return defineBooster(info, "stripes");
		}
		else if (booster == Booster.Shuffle)
		{
			return defineBooster(info, "shuffle");
		}
		else if (booster == Booster.Swipe)
		{
			return defineBooster(info, "swipe");
		}
		else if (booster == Booster.Start_Moves5)
		{
			return defineBooster(info, "start_moves5");
		}
		else if (booster == Booster.Start_BombStripe)
		{
			return defineBooster(info, "start_bomb");
		}
		else if (booster == Booster.Start_Super)
		{
			return defineBooster(info, "start_super");
		}
		return null;
	}

	/// <summary>
	/// Fills the title and texts for each booster. Shuffle and the three start boosters get no
	/// usageDescription, and an unlisted booster gets an info with only booster set. purchaseLabel
	/// is not translated and keeps the literal {added_count} token, which nothing here replaces.
	/// </summary>
	private static BoosterInfo createBoosterInfo(Booster booster)
	{
		BoosterInfo info = new BoosterInfo();
		info.booster = booster;

		if (booster == Booster.Bomb)
		{
			info.title = Translation._("Shovel");
			info.description = Translation._("The shovel can destroy any content of the cell.");
			info.usageDescription = Translation._("You should choose the cell, which you want to destroy.");
			info.purchaseLabel = "+{added_count} Shovel";
		}
		else if (booster == Booster.Stripes)
		{
			info.title = Translation._("Cart");
			info.description = Translation._("The cart will help remove a column and a row of fruits.");
			info.usageDescription = Translation._("You can click anywhere to clear the row and the column.");
			info.purchaseLabel = "+{added_count} Cart";
		}
		else if (booster == Booster.Shuffle)
		{
			info.title = Translation._("Super shuffle");
			info.description = Translation._("You can shuffle the fruits on the table anytime.");
			info.purchaseLabel = "+{added_count} Super shuffle";
		}
		else if (booster == Booster.Swipe)
		{
			info.title = Translation._("Super move");
			info.description = Translation._("You can swap any two fruits without losing moves.");
			info.usageDescription = Translation._("You should choose any two neighboring cells to swap the contents.");
			info.purchaseLabel = "+{added_count} Super move";
		}
		else if (booster == Booster.Start_Moves5)
		{
			info.title = Translation._("Additional moves");
			info.description = Translation._("When activated you will have 5 additional moves on the level.");
			info.purchaseLabel = "+{added_count} Additional moves";
		}
		else if (booster == Booster.Start_BombStripe)
		{
			info.title = Translation._("Fruits duet");
			info.description = Translation._("When activated you will have two special fruits on the table.");
			info.purchaseLabel = "+{added_count} Fruits duet";
		}
		else if (booster == Booster.Start_Super)
		{
			info.title = Translation._("Magic Fruit");
			info.description = Translation._("When activated you will have one magic fruit on the table");
			info.purchaseLabel = "+{added_count} Magic Fruit";
		}
		return info;
	}
}
