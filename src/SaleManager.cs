/*
 * Chooses, starts, persists and ends timed in-app sales. init fills avaliableSales with factory
 * delegates in priority order; each call builds a fresh SaleInfo, or returns null when the sale
 * has no product. init must run before anything reads activeSale. getActiveSale ends an expired
 * sale, then, if none is active, starts the first factory result that passes canStartSale. The
 * active id and end time, plus per-sale end and pop-up times, live in KeyValue storage, so the
 * lazy activeSale property can rebuild the sale after relogin recreates the manager.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public delegate SaleInfo SaleInfoResultDelegate();

public delegate void CreatePopUpDelegate( ChooseLevelScene scene, Sale saleInDelegate );

public class SaleManager
{
	private const string Storage_LastSaleId					= "sm.last_sale_id";
	private const string Storage_LastSaleEndTime			= "sm.last_sale_end";
	private const string Storage_LastSalePrefix				= "sm.last_sale.";
	
	public const string SaleId_StarterPack					= "StarterPack";
	public const string SaleId_Discount90					= "Discount90";
	public const string SaleId_EventSale					= "EventDay";
	public const string SaleId_WeekendSale					= "WeekendSale";
	public const string SaleId_AutomaticPlannedSale			= "AutomaticPlannedSale";
	
	/// <summary>
	/// Ids whose stored end times feed the cool-down in lastSaleTimeIsAppropriate. The weekend sale
	/// is left out, so its end does not hold back the other sales.
	/// </summary>
	public readonly List< string > saleIdsToCheckForLastTime = new List< string > { SaleId_StarterPack,
																					SaleId_Discount90,
																					SaleId_EventSale,
																					SaleId_AutomaticPlannedSale };
	
	private List< SaleInfoResultDelegate > avaliableSales;
	
	private Sale _activeSale;
	/// <summary>
	/// While the cache is null, every read goes back to storage through readActiveSale, which also
	/// refreshes lastSaleEnd.
	/// </summary>
	private Sale activeSale
	{
		get
		{
			if( _activeSale == null )
			{
				_activeSale = readActiveSale();
			}
			
			return _activeSale;
		}
		set
		{
			_activeSale = value;
		}
	}
	
	private long lastSaleEnd;

	public readonly SignalVoid saleFinished = new SignalVoid();
	
	public void init()
	{
		avaliableSales = new List< SaleInfoResultDelegate >();
		
		avaliableSales.Add( delegate()
        {
			SaleInfo info				= new SaleInfo();
			info.id						= SaleId_StarterPack;
			info.mode					= SaleInfo.Mode.Coins3Boosters;
			// Times in these infos are milliseconds, so this is 3 hours between pop-ups, compared
			// in isTimeToShowPopUp.
			info.popUpInterval			= 3 * 60 * 60 * 1000;
			info.purchaseId				= "starter_pack_6";
			info.title					= Translation._( "Starter Pack" );
			info.saleButtonPrefabId		= "SpecialSale";
			info.oldPriceId				= "ac_sale_13";
			info.discount				= 50;
			info.createPopUp			= delegate( ChooseLevelScene scene, Sale saleInDelegate )
			{
				StarterPackPopUp.createPopUp( scene, saleInDelegate, delegate( StarterPackPopUp popup )
				{
				});
			};
			
			// canStartSale measures this against the time since this sale's stored end. Example: a
			// starter pack that ended 50 h ago is still blocked.
			info.lastSameSaleInterval	= 72 * 60 * 60 * 1000;
			
			// Needs a createdLocal time under 72 h ago, and either no real payments or a
			// getHighestCheck(3) result below 6. The shared purchase, sale-gap and level checks
			// must also pass.
			info.startCondition			= delegate()
			{
				bool hasRealPayments	= PaymentsManager.Instance.hasMadeRealPayments();
				int lastCheck			= PaymentsManager.Instance.getHighestCheck( 3 );
				bool checkIsSmall		= lastCheck < 6;
				bool playerNewToGame	= TimeUtilsMS.Now - Api.Instance.currentPlayer.createdLocal < 72 * 60 * 60 * 1000;
				bool result				= lastPurchaseTimeIsAppropriate() && lastSaleTimeIsAppropriate() && levelIsAppropriate();
				
				return result && playerNewToGame && ( !hasRealPayments || checkIsSmall );
			};
			
			info.duration				= 6 * 60 * 60 * 1000;
			
			return info;
		});
		
		avaliableSales.Add( delegate()
        {
			SaleInfo info				= new SaleInfo();
			info.id						= SaleId_Discount90;
			info.mode					= SaleInfo.Mode.Coins;
			info.popUpInterval			= 45 * 60 * 1000;
			info.purchaseId				= "promo_sale";
			info.title					= Translation._( "Special Offer" );
			info.saleButtonPrefabId		= "SpecialSale";
			info.oldPriceId				= "coins_110";
			info.discount				= 90;
			info.createPopUp			= delegate( ChooseLevelScene scene, Sale saleInDelegate )
			{
				StarterPackPopUp.createPopUp( scene, saleInDelegate, delegate( StarterPackPopUp popup )
				{
				});
			};
			
			// Needs a player older than 10 days with no real payments at all.
			info.startCondition			= delegate()
			{
				bool hasRealPayments	= PaymentsManager.Instance.hasMadeRealPayments();
				bool playerNotNew		= TimeUtilsMS.Now - Api.Instance.currentPlayer.createdLocal > 10 * 24 * 60 * 60 * 1000;
				bool isAppropriate		= lastPurchaseTimeIsAppropriate() && lastSaleTimeIsAppropriate() && levelIsAppropriate();
				
				return isAppropriate && playerNotNew && !hasRealPayments;
			};
			
			info.duration				= 60 * 60 * 1000;
			
			return info;
		});

		avaliableSales.Add(
			delegate()
			{
				SaleInfo info = new SaleInfo();
				info.id = SaleId_WeekendSale;
				info.mode = SaleInfo.Mode.Coins;

				// Without a weekend product the factory returns null, and both getSaleInfoToStart
				// and getSaleInfoById skip null results.
				Purchase purchase = PaymentsManager.Instance.getWeekendSale();

				if (purchase == null)
				{
					return null;
				}

				info.purchaseId = purchase.id;
				info.title = Translation._("Weekend Sale");
				info.saleButtonPrefabId = SaleId_WeekendSale;
				info.createPopUp = delegate(ChooseLevelScene scene, Sale saleInDelegate)
				{
					WeekendSalePopUp.createPopUp(scene, saleInDelegate, delegate(WeekendSalePopUp popup)
					{
					});
				};

				info.lastSameSaleInterval = 96 * 60 * 60 * 1000;

				info.startCondition = weekendSaleCondition;
				
				// Computed each time the factory runs, so a sale started now is set to end at the
				// coming Sunday 22:00.
				info.duration				= getWeekendSaleDuration();
				
				return info;
			}
		);

		avaliableSales.Add(delegate()
		{
			// Chooses the product: with 0-2 payments the purchase gap is compared to 60 h, with
			// 3-9 to 96 h, and with more to 336 h. A longer gap picks the average-check product
			// and a shorter one the higher-check product. Example: 5 payments and a 100 h gap pick
			// getAverageCheckPurchase.
			double sinceLastPurchaseHours = this.sinceLastPurchaseHours();

			Player player = Api.Instance.currentPlayer;

			int paymentsOnApp = player.paymentHistory.Count;

			Purchase purchase;

			if (0 <= paymentsOnApp && paymentsOnApp <= 2)
			{
				if (sinceLastPurchaseHours > 60)
				{
					purchase = PaymentsManager.Instance.getAverageCheckPurchase(ProductId.averageCheckIds, ProductId.checkInfos);
				}
				else
				{
					purchase = PaymentsManager.Instance.getHigherCheckPurchase(ProductId.higherCheckIds, ProductId.checkInfos);
				}
			}
			else if (3 <= paymentsOnApp && paymentsOnApp <= 9)
			{
				if (sinceLastPurchaseHours > 96)
				{
					purchase = PaymentsManager.Instance.getAverageCheckPurchase(ProductId.averageCheckIds, ProductId.checkInfos);
				}
				else
				{
					purchase = PaymentsManager.Instance.getHigherCheckPurchase(ProductId.higherCheckIds, ProductId.checkInfos);
				}
			}
			else
			{
				if (sinceLastPurchaseHours > 14 * 24)
				{
					purchase = PaymentsManager.Instance.getAverageCheckPurchase(ProductId.averageCheckIds, ProductId.checkInfos);
				}
				else
				{
					purchase = PaymentsManager.Instance.getHigherCheckPurchase(ProductId.higherCheckIds, ProductId.checkInfos);
				}
			}

			if (purchase == null)
			{
				return null;
			}

			// With no payments the duration is 1 h. With 1-2 payments it is 1 h at 70% and 3 h
			// otherwise; with 3-9 it is 1 h, 3 h or 6 h at 60/30/10%; with more it uses 50/25/25%.
			// Each lookup redraws the value, and it only lasts once startNewSale turns it into a
			// stored end time.
			long duration;

			if (paymentsOnApp == 0)
			{
				duration = 1 * 60 * 60 * 1000;
			}
			else if (1 <= paymentsOnApp && paymentsOnApp <= 2)
			{
				float randomNumber = UnityEngine.Random.Range(0f, 1f);

				if (randomNumber <= 0.7f)
				{
					duration = 1 * 60 * 60 * 1000;
				}
				else
				{
					duration = 3 * 60 * 60 * 1000;
				}
			}
			else if (3 <= paymentsOnApp && paymentsOnApp <= 9)
			{
				float randomNumber = UnityEngine.Random.Range(0f, 1f);

				if (randomNumber <= 0.6f)
				{
					duration = 1 * 60 * 60 * 1000;
				}
				else if (randomNumber <= 0.9f)
				{
					duration = 3 * 60 * 60 * 1000;
				}
				else
				{
					duration = 6 * 60 * 60 * 1000;
				}
			}
			else
			{
				float randomNumber = UnityEngine.Random.Range(0f, 1f);

				if (randomNumber <= 0.5f)
				{
					duration = 1 * 60 * 60 * 1000;
				}
				else if (randomNumber <= 0.75f)
				{
					duration = 3 * 60 * 60 * 1000;
				}
				else
				{
					duration = 6 * 60 * 60 * 1000;
				}
			}

			SaleInfo info = new SaleInfo();
			info.id = SaleId_AutomaticPlannedSale;
			info.mode = SaleInfo.Mode.Coins;
			info.purchaseId = purchase.id;
			info.title = Translation._("Limited offer");


			ProductId.SalePurchaseInfo purchaseInfo = ProductId.checkInfoById(purchase.id);

			if (purchaseInfo != null)
			{
				info.discount = purchaseInfo.discount;
				info.oldPriceId = purchaseInfo.oldPriceId;
			}
			else
			{
				Debug.LogError("purchaseInfo is null");
			}

			info.saleButtonPrefabId = "SpecialSale";
			info.createPopUp = delegate(ChooseLevelScene scene, Sale saleInDelegate)
			{
				SpecialSalePopUp.createPopUp(scene, saleInDelegate, delegate(SpecialSalePopUp popup)
				{
				});
			};

			info.startCondition = delegate ()
			{
				bool result = lastPurchaseTimeIsAppropriate() && lastSaleTimeIsAppropriate() && levelIsAppropriate();
				return result;
			};

			info.duration = duration;

			return info;
		});
	}

	/// <summary>
	/// Gives the milliseconds from now until 22:00 local time on the coming Sunday, or on today
	/// when today is Sunday. Example: on Friday, today is 5, so 2 days are added.
	/// </summary>
	private long getWeekendSaleDuration()
	{
		DateTime lastSunday = DateTime.Now;
		int today = (int) lastSunday.DayOfWeek;
		int daysToAdd = 7 - today;

		if (today != 0)
		{
			lastSunday = lastSunday.AddDays(daysToAdd);
		}

		lastSunday = lastSunday.Date + new TimeSpan(22, 0, 0);

		long sunday22o0MS = TimeUtilsMS.getTime(lastSunday);

		var duration = sunday22o0MS - TimeUtilsMS.Now;

		return duration;
	}

	/// <summary>
	/// The window runs from Friday 20:00 to Sunday 21:59 local time and also needs playerNextLevel
	/// of at least 12.
	/// </summary>
	private bool weekendSaleCondition()
	{
		if (LevelManager.Instance.playerNextLevel < 12)
		{
			return false;
		}

		DateTime now = DateTime.Now;
		DayOfWeek dayOfWeek = now.DayOfWeek;
		int hour = now.Hour;
		bool level = levelIsAppropriate();

		bool time = (dayOfWeek == DayOfWeek.Friday && hour >= 20) ||
					dayOfWeek == DayOfWeek.Saturday ||
					(dayOfWeek == DayOfWeek.Sunday && hour < 22);

		return level && time;
	}

	/// <summary>
	/// Fixed lookup by product id; any other id falls back to 100.
	/// </summary>
	public static int getWeekendSaleCoinsQuantity(InAppProduct product)
	{
		if (product.id == "weekend_sale")
		{
			return 10;
		}
		else if (product.id == "weekend_sale_2")
		{
			return 50;
		}
		else if (product.id == "weekend_sale_3")
		{
			return 100;
		}
		else if (product.id == "weekend_sale_4")
		{
			return 300;
		}
		else if (product.id == "weekend_sale_5")
		{
			return 600;
		}
		else if (product.id == "weekend_sale_6")
		{
			return 1700;
		}
		else
		{
			return 100;
		}
	}

	public static decimal getWeekendPurchaseSave(InAppProduct product)
	{
		if (product.id == "weekend_sale")
		{
			return 1.5075m;
		}
		else if (product.id == "weekend_sale_2")
		{
			return 1.2024m;
		}
		else if (product.id == "weekend_sale_3")
		{
			return 1.0010m;
		}
		else if (product.id == "weekend_sale_4")
		{
			return 1.0005m;
		}
		else if (product.id == "weekend_sale_5")
		{
			return 0.7502m;
		}
		else if (product.id == "weekend_sale_6")
		{
			return 1.0001m;
		}
		else
		{
			return 1.00m;
		}
	}

	public bool isSaleActive( string id )
	{
		Sale activeSale				= getActiveSale();
		
		bool idCheck				= activeSale != null && activeSale.info.id == id;
		
		return idCheck;
	}
	
	/// <summary>
	/// Runs every factory to rebuild the infos, so weekend and random durations are recomputed;
	/// only the stored end time stays fixed.
	/// </summary>
	private SaleInfo getSaleInfoById( string id )
	{
		foreach( SaleInfoResultDelegate del in avaliableSales )
		{
			SaleInfo info			= del.Invoke();
			
			if( info != null && info.id == id )
			{
				return info;
			}
		}
		
		return null;
	}
	
	private Sale readActiveSale()
	{
		// finishActiveSale clears the stored id but keeps the end time, so after a finished sale
		// the id matches no factory and null is returned below.
		string activeSaleId			= KeyValue.readString( Storage_LastSaleId, string.Empty );
		lastSaleEnd					= KeyValue.readLong( Storage_LastSaleEndTime, 0 );
		
		if( lastSaleEnd == 0 )
		{
			return null;
		}
		
		SaleInfo info				= getSaleInfoById( activeSaleId );
		
		if( info == null )
		{
			return null;
		}
		
		Sale sale					= new Sale();
		sale.info					= info;
		sale.endTime				= lastSaleEnd;
		return sale;
	}
	
	private void writeSale( Sale sale )
	{
		KeyValue.writeString( Storage_LastSaleId, sale.info.id );
		KeyValue.writeLong( Storage_LastSaleEndTime, sale.endTime );
	}
	
	private static BooleanResultDelegate fixedTimeCondition( DateTime startTime, DateTime endTime )
	{
		return delegate() 
		{
			return startTime <= DateTime.Now && DateTime.Now <= endTime;
		};
	}
	
	/// <summary>
	/// The sale's own condition must pass. When lastSameSaleInterval is positive, the per-sale
	/// cool-down must pass too. A sale that never ran reads an end of 0, so its gap is the whole
	/// current time and passes.
	/// </summary>
	private bool canStartSale( SaleInfo info )
	{
		if( !info.startCondition() )
		{
			return false;
		}
		
		if( info.lastSameSaleInterval > 0 && getTimeSinceLastSale( info ) < info.lastSameSaleInterval )
		{
			return false;
		}
		
		return true;
	}
	
	/// <summary>
	/// Listeners are notified before storage and cache are cleared. Stored end times stay, so
	/// lastSaleEnd and the per-sale end keys keep the old value.
	/// </summary>
	public void finishActiveSale()
	{
		saleFinished.Invoke();
		KeyValue.writeString( Storage_LastSaleId, string.Empty );
		activeSale					= null;
	}

	public void endSaleIfItIsActive(string id)
	{
		if (activeSale == null) return;

		var info = activeSale.info;

		if (info == null) return;

		if (id == info.purchaseId)
		{
			finishActiveSale();
		}
	}
	
	private bool levelIsAppropriate()
	{
		return LevelManager.Instance.playerNextLevel >= 6;
	}
	
	/// <summary>
	/// Cool-down after the latest end of any listed sale: 46 h for players with real payments and
	/// 22 h otherwise. Example: a sale that ended 30 h ago passes for a non-payer but not for a
	/// payer.
	/// </summary>
	private bool lastSaleTimeIsAppropriate()
	{
		int hoursInterval;

		if (PaymentsManager.Instance.hasMadeRealPayments())
		{
			hoursInterval = 24 * 2 - 2;
		}
		else
		{
			hoursInterval = 24 - 2;
		}
		
		long timeLastSaleEnd = timeOfTheLastSaleEndNotWeekendSale();
		
		if( timeLastSaleEnd == 0 )
		{
			return true;
		}
		
		// Stored ends are set when a sale starts, so while a listed sale still runs this
		// difference is negative and the check fails.
		long timeSinceLastEndOfSaleMS = TimeUtilsMS.Now - timeLastSaleEnd;
		
		double hoursMaxLastSaleEnd = millisecondsToHours( timeSinceLastEndOfSaleMS );
		
		bool result = hoursMaxLastSaleEnd >= hoursInterval;

		return result;
	}
	
	private long timeOfTheLastSaleEndNotWeekendSale()
	{
		long lastKey = 0;
		
		foreach( string saleId in saleIdsToCheckForLastTime )
		{
			// Missing keys read as 0, so with no history the result is 0 and the caller passes at
			// once.
			long key = KeyValue.readLong( Storage_LastSalePrefix + saleId + ".end", 0 );
			
			if( key > lastKey )
			{
				lastKey = key;
			}
		}
		
		return lastKey;
	}

	private bool lastPurchaseTimeIsAppropriate()
	{
		// Players with real payments must be more than 36 h past lastPaymentDate; other players
		// pass.
		return PaymentsManager.Instance.hasMadeRealPayments() ? sinceLastPurchaseHours() > 24 + 12 : true;
	}
	
	private double sinceLastPurchaseHours()
	{
		long timeSinceLastEndOfLastPurchaseMS = TimeUtilsMS.Now - Api.Instance.currentPlayer.lastPaymentDate;
		double hoursSinceLastEndOfLastPurchase = millisecondsToHours( timeSinceLastEndOfLastPurchaseMS );
		return hoursSinceLastEndOfLastPurchase;
	}
	
	private double millisecondsToHours( long milliseconds )
	{
		return milliseconds / ( 1000.0 * 60.0 * 60.0 );
	}

	public Sale getActiveSale()
	{
		// если есть акция и время её закончилось, закончи акцию
		finishActiveSaleIfNeeded();

		// getActiveSale looks up a new sale only when none is active, so it does not replace a
		// running sale.
		if (activeSale == null)
		{
			SaleInfo infoToStart = getSaleInfoToStart();

			if (infoToStart != null)
			{
				startNewSale(infoToStart);
			}
		}

		return activeSale;
	}

	private void finishActiveSaleIfNeeded()
	{
		if (activeSale == null) return;

		var saleTimeOver = TimeUtilsMS.Now > activeSale.endTime;

		if (saleTimeOver)
		{
			finishActiveSale();
		}
	}

	private SaleInfo getSaleInfoToStart()
	{
		foreach (SaleInfoResultDelegate del in avaliableSales)
		{
			SaleInfo info = del();

			if (info != null && canStartSale(info))
			{
				return info;
			}
		}

		return null;
	}
	
	private void startNewSale( SaleInfo info )
	{
		long endTime				= TimeUtilsMS.Now + info.duration;
		
		if( info.fixedEndTime > 0 )
		{
			endTime					= info.fixedEndTime;
		}
		
		Sale sale					= new Sale();
		sale.endTime				= endTime;
		sale.info					= info;
		
		writeSale( sale );
		
		activeSale					= sale;
		lastSaleEnd					= endTime;
		
		// Records the end time, not the start, as this sale's last time; canStartSale measures its
		// cool-down from that value.
		commitSaleInfoLastTime( info, endTime );
	}
	
	public long getTimeSinceAnyLastSale()
	{
		return timeDifference( lastSaleEnd );
	}
	
	public long getTimeSinceLastSale( SaleInfo info )
	{
		return timeDifference( KeyValue.readLong( Storage_LastSalePrefix + info.id + ".end", 0 ) );
	}
	
	private long getTimeSinceLastPopUp( SaleInfo info )
	{
		return timeDifference( KeyValue.readLong( Storage_LastSalePrefix + info.id + ".popup", 0 ) );
	}
	
	private long timeDifference( long past_time )
	{
		return TimeUtilsMS.Now - past_time;
	}
	
	private void commitSaleInfoLastTime( SaleInfo info, long last_time )
	{
		KeyValue.writeLong( Storage_LastSalePrefix + info.id + ".end", last_time );
	}
	
	public void commitSaleInfoLastPopUp( Sale sale )
	{
		KeyValue.writeLong( Storage_LastSalePrefix + sale.info.id + ".popup", TimeUtilsMS.Now );
	}
	
	/// <summary>
	/// Needs strictly more than popUpInterval. With no stored pop-up time the gap is the whole
	/// current time, so the first pop-up is due at once.
	/// </summary>
	public bool isTimeToShowPopUp( Sale sale )
	{
		bool result = getTimeSinceLastPopUp( sale.info ) > sale.info.popUpInterval;
		
		return result;
	}

	private static SaleManager instance;

	/// <summary>
	/// Drops the singleton; the next Instance is a fresh manager that needs init again and reloads
	/// the sale from storage.
	/// </summary>
	public static void relogin()
	{
		instance = null;
	}

	public static SaleManager Instance
	{
		get
		{
			if( instance == null )
			{
				instance = new SaleManager();
			}
			
			return instance;
		}
	}
}
