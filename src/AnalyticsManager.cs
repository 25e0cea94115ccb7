/*
 * Relays game events (payments, level results, boosters, popups, tasks, push opens, install
 * referrers) to Statistics2 as named events with StatisticsParameters. It also keeps per-level
 * counters in an AccumulatedAnalyticsInfo, which is saved under one storage key after each change.
 * The lazily created instance subscribes to two native signals in its constructor. init must then
 * run before any method that reads currentInfo: it loads or creates the counters, logs the
 * activity-date event and any pending launch or referrer data, and initialises
 * LevelAnalyticsManager. Most level and payment events are also forwarded to
 * LevelAnalyticsManager, and relogin unsubscribes and drops the instance so the next Instance
 * access starts fresh.
 */
using UnityEngine;
using System.Collections.Generic;
using Sources.api.entities;
using Sources.common.analytics.Levels;
using Sources.common.analytics;
using System.Linq;

public class AnalyticsManager
{

	/// <summary>
	/// Enum values in this class are sent as their ToString text, so renaming a member changes the
	/// reported string.
	/// </summary>
	public enum LoseType {
		NoMoves,
		Quit,
		Gold_bar
	};

	public enum RateType {
		Rate_Promt_Opened,
		Rate_Clicked,
		Native_Rate_Opened
	};

	public enum InviteType {
		Invite_Promt_Opened,
		Invite_Clicked,
	};

	public enum InviteReferrer {
		Right_Panel_Messages,
		Lives_Popup,
		Invite_Friends_Popup,
	};

	public enum GrowUp
	{
		StartEvent,
		FirstPrize,
		SecondPrice,
		FinishEvent
	};

	/// <summary>
	/// Set once launch parameters have produced a push-open event; each open-with-extra-data signal
	/// resets it so that a new launch payload can be logged.
	/// </summary>
	bool launchParamsLogged;
	const string STORAGE_PLAYER_STATS = "analytics.stats";

	public const int ANALYTICS_VERSION = 2;

	/// <summary>
	/// Dollar threshold compared against each earlier entry in the player's payment history and
	/// against the current product price.
	/// </summary>
	const int ANALYTICS_BIG_PURCHASE = 10; // $
	/// <summary>
	/// The running total must go from below this value before the payment to at or above it after
	/// the payment for the total big purchase event to fire.
	/// </summary>
	const int ANALYTICS_TOTAL_BIG_PURCHASE = 100; // $
	/// <summary>
	/// Per-level counters loaded in init; null until then, so every method that touches it depends
	/// on init having run.
	/// </summary>
	AccumulatedAnalyticsInfo currentInfo;
    /// <summary>
    /// Set only after a referrer event is actually sent, so calls made while the referrer is empty
    /// or lacks utm_source leave room for a later signal to log it.
    /// </summary>
    bool installReferrerLogged = false;
	
	// one time singleton instance
	static AnalyticsManager instance;
	
	/// <summary>
	/// Every constructed instance listens to both signals; relogin removes these same handlers
	/// before the instance is dropped.
	/// </summary>
	public AnalyticsManager()
	{
		UCoreNative.Instance.signalOnOpenAppWithExtraData.AddListener(onOpenAppWithExtraData);
        UCoreNative.Instance.signalOnInstallWithReferrer.AddListener(logInstallReferrer);
	}

	/// <summary>
	/// Clears the guard first, because logLaunchParams returns early once it has logged a push
	/// open.
	/// </summary>
	private void onOpenAppWithExtraData()
	{
		launchParamsLogged = false;
		logLaunchParams();
	}
	
	public void logRealMoneyPaymentCancel(string transactionId, string productId, InAppPrice price, PaymentCategory category, INativeProduct full_inapp_product, 
	                                      RefererCategory referer, string refererId) {
		// Referer data, losses on the active level, purchase index and day counts come from the
		// same builder used by the initiated and success paths.
		StatisticsParameters parameters = getPaymentStatisticsParameters(referer, refererId);
		Statistics2.logRealMoneyPaymentCancel(transactionId, productId, price, category.ToString (), full_inapp_product, parameters);
	}
	
	public void logRealMoneyPaymentInitiated(string transactionId, string productId, InAppPrice price, PaymentCategory category, INativeProduct full_inapp_product,
	                                         RefererCategory referer, string refererId) {
		StatisticsParameters parameters = getPaymentStatisticsParameters(referer, refererId);
		Statistics2.logRealMoneyPaymentInitiated(transactionId, productId, price, category.ToString (), full_inapp_product, parameters);
	}
	
	public void logRealMoneyPayment(string transactionId, string productId, InAppPrice price, PaymentCategory category, INativeProduct full_inapp_product,
	                                RefererCategory referer, string refererId) {
		
		// The parameters are built before the history is consulted, so purchaseIndex is the
		// history count plus one, which is this payment's position.
		StatisticsParameters parameters = getPaymentStatisticsParameters(referer, refererId);
		Statistics2.logRealMoneyPayment(transactionId, productId, price, category.ToString (), full_inapp_product, parameters);
		// Records the transaction against the active level and persists it before the milestone
		// checks run.
		currentInfo.logMoneyTransaction(getActiveLevel());
		save();

		Player player = Api.Instance.currentPlayer;

		// An empty history means this payment is the first; the checks below treat paymentHistory
		// as holding only earlier payments.
		if (player.paymentHistory.Count == 0) {
			logPurchaseEvent(productId, "First Purchase");
		}

		// A first big purchase needs no earlier payment of 10 or more and a current price of 10 or
		// more. For history [2, 5] and price 15 the event fires; for history [12] it does not.
		bool anyBigPurchases = false;
		for (int i = 0; i < player.paymentHistory.Count; i++) {
			if (player.paymentHistory[i] >= ANALYTICS_BIG_PURCHASE) {
				anyBigPurchases = true;
				break;
			}
		}
		int price_amount = PricelistManager.Instance.getPriceById(productId, PricelistManager.Type.Payments);
		if (!anyBigPurchases && price_amount >= ANALYTICS_BIG_PURCHASE) {
			logPurchaseEvent(productId, "First Big Purchase");
		}

		// Fires only on the payment that crosses 100. With a total of 95 and a price of 10 it
		// fires; with a total of 105 it does not, and with a total of 80 and a price of 10 it does
		// not.
		int total = PaymentsManager.Instance.getTotalCheck();
		if (total < ANALYTICS_TOTAL_BIG_PURCHASE && total + price_amount >= ANALYTICS_TOTAL_BIG_PURCHASE) {
			logPurchaseEvent(productId, "Total Big Purchase");
		}

		LevelAnalyticsManager.Instance.logRealMoneyPayment(transactionId, productId, price, category, full_inapp_product, referer, refererId);
	}

	void logPurchaseEvent(string productId, string eventName) {
		StatisticsParameters parameters = new StatisticsParameters();
		parameters.setString("purchaseId", productId);
		Statistics2.logEvent(eventName, parameters);
	}
	
	public void logLevelBoosterUsage (Booster booster)
	{
		// The counter is updated and saved before the level statistics are read, so the event
		// already includes this booster use.
		currentInfo.logLevelBoosterUsage(getActiveLevel());
		save();
		StatisticsParameters parameters = currentInfo.getLevelStatistics(getActiveLevel());
		parameters.setString("boosterId", booster.ToString());
		Statistics2.logEvent("Use Level Booster", parameters);
	}

	public void logStartingBoosterUsage (List<Booster> boosters)
	{
		// An empty list returns before any counter change, save or event.
		if(boosters.Count == 0) return;
		currentInfo.logStartingBoosterUsage(getActiveLevel(), boosters.Count);
		save();
		StatisticsParameters parameters = currentInfo.getLevelStatistics(getActiveLevel());
		parameters.setInt("boosterCount", boosters.Count);
		// Only the first booster's id is sent; the others appear only through boosterCount.
		parameters.setString("boosterId", boosters[0].ToString());
		Statistics2.logEvent("Use Starting Booster", parameters);
	}

	StatisticsParameters getBasicTransactionParameters(RefererCategory referer, string refererId) {
		StatisticsParameters parameters = new StatisticsParameters();
		parameters.setString("referer", referer.ToString());
		parameters.setString("refererId", refererId);
		int level = getActiveLevel();
		// Losses are counted for the active level, which is the player's next level, not for a
		// level passed in by the caller.
		int loses = currentInfo.getLoses(level);
		parameters.setInt("losesBeforePurchase", loses);
		return parameters;
	}

	/// <summary>
	/// Converts a millisecond difference to days: integer division gives whole hours, then hours/24
	/// is rounded, so 100 hours gives 4. Results above 365 or below 0, such as a timestamp later
	/// than now, become -1.
	/// </summary>
	int timestampDiffToDays(long timePassed) {
		int hours = (int) (timePassed / 1000 / 3600);
		int days = Mathf.RoundToInt (hours/24.0f);
		if (days > 365 || days < 0) {
			days = -1;
		}
		return days;
	}

	StatisticsParameters getPaymentStatisticsParameters(RefererCategory referer, string refererId) {
		StatisticsParameters parameters = getBasicTransactionParameters(referer, refererId);
		Player player = Api.Instance.currentPlayer;
		parameters.setInt("purchaseIndex", player.paymentHistory.Count + 1);

		// Both differences use server-adjusted now, and both day counts go through
		// timestampDiffToDays, so either can be -1.
		long now = getNowTimeOnServer();
		long lastPaymentDiff = now - player.lastPaymentDate;
		long createdDiff = now - player.created;
		parameters.setInt("daysSinceLast", timestampDiffToDays(lastPaymentDiff));
		parameters.setInt("daysSinceInstall", timestampDiffToDays(createdDiff));

		return parameters;
	}

	public void logLevelLose(LevelInfo levelInfo, LoseType type)
	{
		int level = levelInfo.levelId;
		// Statistics are read before logLevelLose updates the counters, so the lose event carries
		// the loss count from before this loss.
		StatisticsParameters parameters = currentInfo.getLevelStatistics(level);
		parameters.setString("loseType", type.ToString ());
		Statistics2.logLevelLose(level, parameters);
		currentInfo.logLevelLose(level);
		save();

		LevelAnalyticsManager.Instance.logLevelLose(levelInfo, type);
	}
	
	public void logLevelWin(LevelInfo levelInfo)
	{
		// Wins update no accumulated counters here, so nothing is saved.
		int level = levelInfo.levelId;
		StatisticsParameters parameters = currentInfo.getLevelStatistics(level);
		Statistics2.logLevelWin(level, parameters);

		LevelAnalyticsManager.Instance.logLevelWin(levelInfo);
	}
	
	public void logOpenLevel(LevelInfo levelInfo)
	{
		int level = levelInfo.levelId;
		StatisticsParameters parameters = currentInfo.getLevelStatistics(level);
		Statistics2.logEvent("Open Level", parameters);

		LevelAnalyticsManager.Instance.logOpenLevel(levelInfo);
	}
	
	/// <summary>
	/// Takes the level explicitly, unlike the lives popup events below, which use the active level.
	/// </summary>
	public void logNoMoreMoves (int level, int noMoMovesId)
	{
		StatisticsParameters parameters = currentInfo.getLevelStatistics(level);
		parameters.setInt("noMovesId", noMoMovesId);
		Statistics2.logEvent("No More Moves", parameters);
	}

	public void logOpenLivesPopUp() {
		StatisticsParameters parameters = currentInfo.getLevelStatistics(getActiveLevel());
		Statistics2.logEvent("Open Lives PopUp", parameters);
	}
	
	public void logCloseLivesPopUp() {
		StatisticsParameters parameters = currentInfo.getLevelStatistics(getActiveLevel());
		Statistics2.logEvent("Close Lives PopUp", parameters);
	}
	
	public void logOpenTaskPopUp(int tasks, bool canDoTasks) {
		StatisticsParameters parameters = new StatisticsParameters();
		parameters.setInt("tasks", tasks);
		parameters.setInt("canDoTasks", canDoTasks ? 1 : 0);
		Statistics2.logEvent("Open Task PopUp", parameters);
	}
	
	public void logCloseTaskPopUp(int tasks, bool canDoTasks) {
		StatisticsParameters parameters = new StatisticsParameters();
		parameters.setInt("tasks", tasks);
		parameters.setInt("canDoTasks", canDoTasks ? 1 : 0);
		Statistics2.logEvent("Close Task PopUp", parameters);
	}
	
	public void logStartTask(int taskId) {
		StatisticsParameters parameters = new StatisticsParameters();
		parameters.setInt("taskId", taskId);
		Statistics2.logEvent("Start Task", parameters);
	}
	
	public void logFinishTask(int taskId) {
		StatisticsParameters parameters = new StatisticsParameters();
		parameters.setInt("taskId", taskId);
		Statistics2.logEvent("Finish Task", parameters);
	}

	public void logOpenCoinsPopup(RefererCategory referer, string refererId) {
		StatisticsParameters parameters = new StatisticsParameters();
		parameters.setString("referer", referer.ToString());
		parameters.setString("referId", refererId);
		Statistics2.logEvent("Open Coins PopUp", parameters);
	}

	public void logCloseCoinsPopup(RefererCategory referer, string refererId) {
		StatisticsParameters parameters = new StatisticsParameters();
		parameters.setString("referer", referer.ToString());
		parameters.setString("referId", refererId);
		Statistics2.logEvent("Close Coins PopUp", parameters);
	}
	
	public void logInnerMoneyPayment(string product_id, int product_quantity, int price_amount, string price_currency_id, PaymentCategory category, RefererCategory referer, string refererId) {
		StatisticsParameters parameters = getBasicTransactionParameters(referer, refererId);
		Statistics2.logInnerMoneyPayment(product_id, product_quantity, price_amount, price_currency_id, category.ToString (), parameters);

		// Coin spend is accumulated per level only for the additional moves popup; other inner
		// payments are reported but not counted.
		if (isMovesReferer(referer)) {
			int levelId = getActiveLevel();
			currentInfo.logCoinsUsage(levelId, price_amount);
			save();
		}

		LevelAnalyticsManager.Instance.logInnerMoneyPayment(product_id, product_quantity, price_amount, price_currency_id, referer, refererId);
	}

	public bool isMovesReferer(RefererCategory referer) {
		if (referer == RefererCategory.AdditionalMovesPopUp) {
			return true;
		}

		return false;
	}

	int getActiveLevel()
	{
		// Every method here that needs the current level without a LevelInfo uses this value.
		return LevelManager.Instance.playerNextLevel;
	}

	public void logRateGameAction (RateType type) {
		StatisticsParameters parameters = new StatisticsParameters();
		parameters.setString("rateType", type.ToString());
		Statistics2.logEvent("Rate Game Action", parameters);
	}

	public void logInviteFriendsAction (InviteReferrer referrer, InviteType type) {
		StatisticsParameters parameters = new StatisticsParameters();
		parameters.setString("referrer", referrer.ToString());
		parameters.setString("inviteType", type.ToString());
		Statistics2.logEvent("Invite Friends Action", parameters);
	}

	public void logOpenAppFromPushNotification(Sources.api.entities.PushNotification notification) {
		StatisticsParameters parameters = new StatisticsParameters();
		parameters.setString("pushTypeId", notification.pushTypeId);
		// First throws on an empty contents list, so callers must supply at least one content;
		// only that first variant is reported.
		var content = notification.contents.First();
		parameters.setString("variantId", content.variantId);
		Statistics2.logEvent("Open App from Push", parameters);
	}

    public void logInstallReferrer()
    {
        string referrer = UCoreNative.installReferrer;
        // Returns without logging if the referrer was already logged, is empty, or has no
        // utm_source text anywhere in it.
        if (installReferrerLogged || string.IsNullOrEmpty(referrer) || !referrer.Contains("utm_source"))
        {
            return;
        }

        StatisticsParameters parameters = new StatisticsParameters();
        // The referrer is URL-unescaped, split on '&' into key=value pairs, and only utm_source
        // and utm_medium are kept. For "utm_source=a&utm_medium=b&x=y" the event gets a and b.
        // Pairs without '=' are skipped, and a value that itself contains '=' is cut at that sign.
        string[] unescapedReferrerQuery = WWW.UnEscapeURL(referrer).Split('&');
        for (int i = 0; i < unescapedReferrerQuery.Length; ++i)
        {
            string[] paramNameAndValue = unescapedReferrerQuery[i].Split('=');
            if (paramNameAndValue.Length > 1 && paramNameAndValue[0].Equals("utm_source"))
            {
                parameters.setString("utm_source", paramNameAndValue[1]);
            }

            if (paramNameAndValue.Length > 1 && paramNameAndValue[0].Equals("utm_medium"))
            {
                parameters.setString("utm_medium", paramNameAndValue[1]);
            }

        }

        Statistics2.logEvent("Install from Referrer", parameters);
        installReferrerLogged = true;
    }

    public void logGrowUpEvent(GrowUp mainParam)
	{
		StatisticsParameters parameters = new StatisticsParameters();
		parameters.setString("subaction", mainParam.ToString());
		Statistics2.logEvent("Grow Up Event", parameters);
	}

	public long getNowTimeOnServer()
	{
		// Client milliseconds are converted through Api, so day counts and dates are on server
		// time.
		long time = TimeUtilsMS.Now;
		return Api.Instance.clientTimeToServer(time);
	}
	
	public void logCoinsPurchaseSuccess(string purchaseId, PaymentsManager.CoinsPopUpVariant popUpVariant) {
		StatisticsParameters parameters = new StatisticsParameters();
		parameters.setString("purchaseId", purchaseId);
		parameters.setString("popupVariant", popUpVariant.ToString());
		
		Statistics2.logEvent("Coins Purchase PopUp", parameters);
	}
	
	void logAppLogin() {
		long now = getNowTimeOnServer();
		// dayId counts days since timestamp zero: whole hours are taken from the milliseconds,
		// then divided by 24 and rounded. The date string is formatted from the same timestamp.
		int hours = (int) (now / 1000 / 3600);
		int days = Mathf.RoundToInt (hours/24.0f);
		System.DateTime date = TimeUtilsMS.timestampToDateTime (now);
		string dateStr = date.ToString ("yyyy-MM-dd");

		StatisticsParameters parameters = new StatisticsParameters();
		parameters.setInt("dayId", days);
		parameters.setString("date", dateStr);
		parameters.setInt("analyticsVersion", ANALYTICS_VERSION);
		Statistics2.logEvent("Activity Date", parameters);
		// no save since its only needed once and won't change within this client session
		// but will change during the next naturally
	}

	public void logPiggyBankEvent(PiggyBankAnalyticsEvents piggyBankEvent)
	{
		var parameters = new StatisticsParameters();
		parameters.setString("name", piggyBankEvent.ToString());
		Statistics2.logEvent("Piggy Bank Event", parameters);
	}
	
	void logLaunchParams() {
		string launchParams = UCoreNative.launchParams;
		if (launchParamsLogged || string.IsNullOrEmpty(launchParams)) {
			return;
		}
		// Only payloads with both pushTypeId and variantId count as push opens; the notification
		// and its single content are both filled from the same JSON object.
		JSONObject info = new JSONObject(launchParams);
		if (info.hasKey("pushTypeId") && info.hasKey("variantId")) {
			Sources.api.entities.PushNotification notification = new Sources.api.entities.PushNotification();
			NotificationContent content = new NotificationContent();
			notification.fromJSON (info);
			content.fromJSON (info);
			notification.addContent (content);
			logOpenAppFromPushNotification(notification);
			// The guard is set only in this branch, so a payload without push keys is checked
			// again on the next call.
			launchParamsLogged = true;
		}
	}
	
	void save() {
		// Writes the whole accumulated info under one key; every method that changes a counter
		// calls this right after the change.
		SecuredKeyValue.write(STORAGE_PLAYER_STATS, currentInfo);
	}
	
	public void init() {
		// Stored stats survive restarts. If none are found, fresh counters start at the active
		// level; otherwise only their level id is updated.
		currentInfo = SecuredKeyValue.read<AccumulatedAnalyticsInfo>(STORAGE_PLAYER_STATS, null);
		int currentLevelId = getActiveLevel();
		if (currentInfo == null) {
			currentInfo = new AccumulatedAnalyticsInfo(currentLevelId);
		} else {
			currentInfo.setLevelId(currentLevelId);
		}
		// logAppLogin has no guard and fires on every init, while launch params and referrer rely
		// on their own logged flags.
		logAppLogin();
		logLaunchParams();
        logInstallReferrer();
        LevelAnalyticsManager.Instance.init();
	}

	public static void relogin() {
		// Listeners are removed from the old instance so its handlers stop firing. The next
		// Instance access builds a new manager, which subscribes again and needs init again.
		LevelAnalyticsManager.relogin();
		if (instance != null) {
			UCoreNative.Instance.signalOnOpenAppWithExtraData.RemoveListener(instance.onOpenAppWithExtraData);
			UCoreNative.Instance.signalOnInstallWithReferrer.RemoveListener(instance.logInstallReferrer);
		}
		instance = null;
	}

	public void logPushNotificationsSetEnabled(bool isEnabled) {
		StatisticsParameters parameters = new StatisticsParameters();
		parameters.setInt("enabled", isEnabled ? 1 : 0);
		Statistics2.logEvent("Push Notification On-Off", parameters);
	}

	public static AnalyticsManager Instance
	{
		get
		{
			// Created on first access; construction subscribes to the native signals, but the
			// counters stay null until init.
			if (instance == null)
			{
				instance = new AnalyticsManager();
			}
			return instance;
		}
	}
}
