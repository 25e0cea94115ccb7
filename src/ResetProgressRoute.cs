/// <summary>
/// Asks the player to confirm a progress reset, or shows a no-internet popup with cancel when
/// offline. On confirmation the reset request runs behind a loading indicator. Success
/// re-authenticates with the same data and passes the task that opens the first scene, while
/// failure or cancel ends the route through the callback.
/// </summary>
public class ResetProgressRoute
{
	private GameScene _scene;
	private CallbackVoid _callback;

	private ResetProgressRoute() { }

	private void onEnd()
	{
		if (_callback != null)
		{
			_callback();
			_callback = null;
			_scene = null;
		}
	}

	private void performProgressReset()
	{
		_scene.loading.show();
		Api.Instance.resetProgress((bool success) =>
		{
			_scene.loading.hide();
			if (success)
			{
				ApiAuth.Instance.reAuthenticateWithSameData(getOpenFirstSceneTask(), () => { });
			}
			else
			{
				onEnd();
			}
		});
	}

	private LoadingTask getOpenFirstSceneTask()
	{
		return LoadGame.getOpenFirstSceneTask();
	}

	private void showNoInternet()
	{
		NoInternetPopUp.createWithCancel(_scene, onEnd, null);
	}

	private void showAreYouSure()
	{
		ResetProgressConfirmationPopUp.create(_scene, performProgressReset, onEnd);
	}

	private void start()
	{
		if (!ApiOnline.isOnline)
		{
			showNoInternet();
		}
		else
		{
			showAreYouSure();
		}
	}

	public static void startResetProgressRoute(GameScene scene, CallbackVoid callback)
	{
		var instance = new ResetProgressRoute();
		instance._scene = scene;
		instance._callback = callback;
		instance.start();
	}
}
