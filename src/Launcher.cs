/*
 * Bootstraps the game when its component wakes. It starts the Firebase dependency check as a
 * coroutine, runs the one-time configuration that ends by starting the loading flow, subscribes to
 * push messaging, and then destroys its own object. The heavier setup (sessions, translations,
 * sound, match-3 rules, statistics) waits in basicInitSteps, which runs one step per frame when
 * the task from getLoadingTask executes. Static flags keep the configuration and those steps from
 * running twice.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Firebase;
using Firebase.Messaging;
using UnityEngine;

public class Launcher : MonoBehaviour
{
	
	public static bool disableCameras = false;
    private static bool _ininted = false;

	void Awake ()
	{
        disableCameras = true;
        
        EachSecond.startCoroutine(initFirebase());
        initGame();
        initPushNotifications();
			
		// The component is only a trigger: initGame and the subscriptions are static, so its
		// object is removed right after them.
		Destroy(gameObject);
	}

	static void limitMaxResoultion()
	{
		int width = Screen.currentResolution.width;
		int height = Screen.currentResolution.height;

		// Halves only when either side is at least 2000 pixels: 2560x1440 becomes 1280x720 in full
		// screen, while 1920x1080 is left alone.
		if (width < 2000 && height < 2000)
			return;

		Screen.SetResolution(width / 2, height / 2, true);
	}

	static void initGameConfig ()
	{
		Application.targetFrameRate = 60;
		Screen.sleepTimeout = SleepTimeout.NeverSleep;

		Application.SetStackTraceLogType(LogType.Log, StackTraceLogType.None);

		KeyValue.setPrefix (GameConfig.GameId);
		
		limitMaxResoultion ();
		// Seeds Unity's random generator from the clock so each launch differs; the cast keeps
		// only the low 32 bits of the tick count.
		UnityEngine.Random.InitState((int)System.DateTime.Now.Ticks);
		
		configureSocial ();
		LoadGame.loadGame ();
		
		SolverApi.init();
		FacebookShare.BackendShareUrl = GameConfig.BackendShareUrl;
	}
	
	static void configureMatch3 ()
	{
		Match3Config.init();
	}

	static void configureGameTranslation ()
	{
		Translation translation = Translation.Instance;
		translation.setSupportedLanguages(
			new List<string>{ "en", "ru", "de", "fr", "es", "pt", "it", "ja", "zh_CN" });
		// Codes outside the supported list are mapped onto one inside it, such as uk to ru and
		// zh_TW to zh_CN.
		translation.setLanguageSynonims(new Dictionary<string, string>{
			{ "ca", "es" },
			{ "zh_TW", "zh_CN" },
			{ "zh", "zh_CN" },
			{ "uk", "ru" }
		});

		translation.defaultLanguage = "en";
		translation.init();
	}
	
	static void configureSocial()
	{
		Social.init (new FacebookSocial (new FacebookParams() 
		{ 
			appPrefix = GameConfig.FacebookAppPrefix
		}));
	}

    static void initGame()
    {
	    if (_ininted)
		    return;
	    
	    _ininted = true;
	    
	    initGameConfig();
    }
	
	static IEnumerator basicInitSteps (CallbackVoid callback)
	{
		SessionManager.init ();
		// Each yield null lets a frame pass, spreading the initialisation over several frames
		// before callback runs.
		yield return null;

		configureGameTranslation ();
		yield return null;

		SoundManager.Instance.onLaunch();
		configureMatch3 ();
		yield return null;

		LoadGame.initStatistics ();
        // FirstSession is started only after LoadGame.initStatistics has added and initialised the
        // statistics providers.
        FirstSession.init (GameConfig.GameVersionAnalytics);
        FirstSession.logFirstSessionStep (FirstSessionEvent.OpenGame);

	    yield return null;

		callback.Invoke();
	}

	public static LoadingTask getLoadingTask ()
	{
		return LoadingTaskSimple.create(delegate (CallbackVoid callback) {
			// A second run of the task completes at once, because initMade is set as soon as the
			// first run starts.
			if (initMade) {
				callback();
				return;
			}
			initMade = true;
			EachSecond.startCoroutine(basicInitSteps(callback));
		});
	}

	static bool initMade = false;
	
	static IEnumerator initFirebase()
	{
		yield return null;
		
		Debug.Log("[Firebase] CheckAndFixDependenciesAsync");

		try
		{
			// The continuation gets the dependency status when the check completes and reports
			// true to Statistics2_Firebase only when it is Available; any other status is logged
			// and reported as false.
			FirebaseApp.CheckAndFixDependenciesAsync().ContinueWith(task => {
				Debug.Log("[Firebase] CheckAndFixDependenciesAsync result");
				var status = task.Result;
				
				bool available = false;

				if (status == Firebase.DependencyStatus.Available)
				{
					Debug.Log("[Firebase] Firebase is ready to use");
					available = true;

					// Set a flag here to indicate whether Firebase is ready to use by your app.
				}
				else
				{
					Debug.LogError(String.Format("[Firebase] Could not resolve all Firebase dependencies: {0}", status));
					// Firebase Unity SDK is not safe to use here.
				}
				
				Statistics2_Firebase.onSdkReady(available);
			});
		}
		catch (Exception e)
		{
			Debug.LogError(e);
		}
	}

	static void initPushNotifications()
	{
		Debug.Log("[PushNotifications] initPushNotifications");
		UCoreNative android = UCoreNative.Instance;
		
		try
		{
			// Received tokens are passed on to the native layer, while messages are only logged.
			FirebaseMessaging.TokenReceived += onTokenReceived;
			FirebaseMessaging.MessageReceived += onMessageReceived;
		}
		catch (Exception e)
		{
			Debug.LogError(e);
		}
	}

	private static void onTokenReceived(object sender, Firebase.Messaging.TokenReceivedEventArgs token) {
		Debug.Log("[PushNotifications] Received Registration Token: " + token.Token);
		UCoreNative.Instance.setPushNotificationToken(token.Token);
	}

	private static void onMessageReceived(object sender, Firebase.Messaging.MessageReceivedEventArgs e) {
		Debug.Log("[PushNotifications] Received a new message from: " + e.Message.From);
	}
}
