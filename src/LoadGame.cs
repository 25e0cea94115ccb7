/*
 * Drives game loading. loadGame shows the loading scene; once it is loaded, authentication starts
 * with a deferred task that opens the first real scene. getInitGameTask wraps the per-login setup,
 * which initialises the game managers and statistics context on every login and runs a few steps
 * only on the first one. Launcher and GameConfig call initStatistics and getGameVersion during
 * startup.
 */
using UnityEngine;
using Sources.Economics.PiggyEvent;
using Sources.Managers.PushNotifications;

public class LoadGame {
	
	private static LoadGame _instance = null;
	private LoadingScene _loading;
	private static bool _has_inited = false;

	public void start ()
	{
		// onLoadingSceneReady stores the scene so that startLoading can hand it to ApiAuth after
		// onSceneLoaded fires.
		LoadingTask task = LoadingScene.getLoadingTask(onLoadingSceneReady);
		LoadingTaskExecutor.execute (task, onSceneLoaded);
	}

	public void onLoadingSceneReady (LoadingScene scene)
	{
		_loading = scene;
	}

	public void onSceneLoaded ()
	{
		startLoading ();
	}
	
	public static LoadingTask getOpenFirstSceneTask()
	{
		// createOpenFirstSceneTask is passed as a method, not called, so the choice of first scene
		// waits until the delayed task builds it.
		return new LoadingTaskDelayed(createOpenFirstSceneTask);
	}

	private static LoadingTask createOpenFirstSceneTask()
	{
		// A tutorial redirect takes precedence; otherwise the level chooser opens on the active
		// collection.
		LoadingTask tutorialTask = TutorialManager.redirectOnStart ();
		if (tutorialTask != null)
			return tutorialTask;

		// Reaching the level chooser without the finished game-story step marks the first session
		// as corrupted.
		if (!FirstSession.isStepMade(FirstSessionEvent.GameStory_Finished))
		{
			FirstSession.markFirstSessionAsCorrupted();
		}

		return ChooseLevelScene.getLoadingTask (new ChooseLevelScene.Params {
			collection = LevelManager.Instance.activeCollection
		});
	}

	void startLoading ()
	{
		ApiAuth.Instance.startAuth (_loading, getOpenFirstSceneTask(), 
			() => {
		});
	}

	public static void loadGame()
	{
		_instance = new LoadGame ();
		_instance.start ();
	}

	static void eachLogin () {
		
		LifeManager.Instance.init ();
		CoinsManager.Instance.init ();
		PaymentsManager.Instance.init();
		// A purchase the store holds paid but never checked (the game stopped first) goes to the
		// server's check that PaymentRoute makes for a new one; a finished one then waits in the
		// player's pending payments, which ProcessPendingPaymentsRoute delivers when the map opens.
		PaymentsManager.Instance.setPendingCallback(result => ApiPayments.Instance.isTransactionFinished(result, delegate { }));
		BoosterManager.Instance.init ();
		RequestsManager.Instance.init ();
		DailyBonusManager.Instance.init ();
		SaleManager.Instance.init ();
		PiggyEventManager.Instance.init ();
		GrowUpEventManager.Instance.init ();
		ApiLevel.Instance.init ();
		TaskManager.Instance.init ();
		ApiPendingActions.Instance.init();
		
		Player p = Api.Instance.currentPlayer;
		
		// The reported level is one more than the number of entries in the player's level list: 0
		// entries gives 1, and 12 gives 13.
		Statistics2.setPlayerContext(new Statistics2.UserData
		{
			playerId = p.playerId,
			level = p.level.Count + 1,
			launch = p.launch,
		}, GameConfig.versionData);
		
		AnalyticsManager.Instance.init ();
	}

	static void onlyOnceEarly ()
	{
		PricelistManager.Instance.init ();
		ProductId.init ();
	}

	static void onlyOnce ()
	{
		RewardedAds.Instance.init (GameConfig.IronSourceId);

		if (!string.IsNullOrEmpty(UCoreNative.pushToken))
		{
			UCoreNative.Instance.setPushNotificationToken(UCoreNative.pushToken);
		} 
		PushPermissionRoute.onLaunch();
	}

	public static void initStatistics ()
	{
		Statistics2.VersionData versionData = GameConfig.versionData;

		if (Debug.isDebugBuild)
		{
			Statistics2.addProvider(new Statistics2_Log());
			Debug.Log("[Statistics2] Game Version: " + versionData.buildVersion);
		}

		Statistics2.addProvider(new Statistics2_Facebook());
		// The debug log is added only in debug builds and DevToDev is skipped in the iOS
		// simulator; every provider is added before Statistics2.init runs.
		if (!UCoreNative.isInIosSimulator)
		{
			Statistics2.addProvider(new Statistics2_DevToDev(
				GameConfig.DevToDev_AppId, GameConfig.DevToDev_Key, versionData.buildVersion));
		}
		Statistics2.addProvider(new Statistics2_UnityAnalytics());
		Statistics2.addProvider(new Statistics2_Firebase());

		Statistics2.init(versionData);
	}
    
    public static string getGameVersion()
	{
		var version = Application.version;

		// Versions longer than eight characters are cut, so 1.23.456-beta becomes 1.23.456.
		if (version.Length > 8)
		{
			version = version.Substring(0, 8);
		}

		return version;
	}

	static void initLoadedGame (CallbackVoid callback)
	{
		// On the first call the order is onlyOnceEarly, eachLogin, onlyOnce; _has_inited is set
		// only in the second check, so later calls run just eachLogin and the notification steps.
		if (!_has_inited) {
			onlyOnceEarly();
		}
		
		eachLogin ();

		if (!_has_inited) {
			_has_inited = true;
			onlyOnce ();
		}

		PushNotificationsManager.scheduleNotificationsOnAppLaunch();
		cancelDay1NotificationIfNecessary();
		
		FirstSession.logFirstSessionStep(FirstSessionEvent.Loading_InitManagers);
		callback();
	}

	private static void cancelDay1NotificationIfNecessary()
	{
		var now = TimeUtilsMS.Now;
		// day1 is cancelled while Now is below dailyBonusTimeUsage plus 90,000,000 in the same
		// units; with usage at 1,000,000 it is cancelled until Now reaches 91,000,000.
		var dailyBonusTime = DailyBonusManager.Instance.dailyBonusTimeUsage + 90_000_000;
		if (now < dailyBonusTime)
		{
			PushNotificationsManager.cancelNotification("day1");
		}
	}

	public static LoadingTask getInitGameTask ()
	{
		return LoadingTaskSimple.create (initLoadedGame);
	}
	
}
