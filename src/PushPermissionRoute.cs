/// <summary>
/// Decides how push permission is requested. Because needInteractivePermissions is fixed to false,
/// checkPushPermissions and onLaunch both take the non-interactive path, which asks the platform
/// only when permission is missing and then continues at once. The interactive path shows a
/// notification popup first and ends through onEnd. _asked_in_session is set by an interactive ask,
/// or when a check finds permission already granted, and makes later checks go straight to the
/// callback.
/// </summary>
public class PushPermissionRoute
{
	public static bool needInteractivePermissions => false;

	private static bool _asked_in_session = false;

	private GameScene _scene;
	private CallbackVoid _callback;

	private PushPermissionRoute() { }

	/// <summary>
	/// Nulling the callback makes later calls do nothing, so agreeing and declining both end the
	/// route once.
	/// </summary>
	private void onEnd()
	{
		if (_callback != null)
		{
			_callback();
			_callback = null;
			_scene = null;
		}
	}
	private void onAskPermission()
	{
		askNonInteractive(onEnd);
	}
	private void start()
	{
		NotificationPopUp.create(_scene, onAskPermission, onEnd);
	}

	private static void askInteractive(GameScene scene, CallbackVoid callback)
	{
		var instance = new PushPermissionRoute();
		instance._scene = scene;
		instance._callback = callback;
		instance.start();
	}
	public static void askNonInteractive(CallbackVoid callback)
	{
		if (hasPermissions)
		{
			callback();
			return;
		}
		PushSupport.askForPermissions();
		callback();
	}

	public static bool hasPermissions => PushSupport.hasGivenPermissions();
	public static void onLaunch()
	{
		if (hasPermissions || !needInteractivePermissions)
		{
			askNonInteractive(() => { });
		}
	}

	public static void checkPushPermissions(GameScene scene, CallbackVoid callback)
	{
		if (_asked_in_session || hasPermissions)
		{
			_asked_in_session = true;
			callback();
		}
		else
		{
			askPushPermissions(needInteractivePermissions, scene, callback);
		}
	}

	public static void askPushPermissions(bool needInteractive, GameScene scene, CallbackVoid callback)
	{
		if (needInteractive)
		{
			_asked_in_session = true;
			askInteractive(scene, callback);
		}
		else
		{
			// The route's callback does not wait for this request; it runs right after.
			askNonInteractive(() =>
			{
				UnityEngine.Debug.Log("Non interactive ready");
			});
			callback();
		}
	}
}
