/// <summary>
/// Offers social login when the player is not logged in, and finishes at once otherwise. The
/// popup's skip button ends the route. Its login button runs the platform login behind a loading
/// indicator: returned data marks the account socially logged in and re-authenticates with it,
/// passing the task that opens the first scene, while null data ends the route. logOut mirrors
/// this: success marks the account logged out and re-authenticates without social data, and failure
/// reports false.
/// </summary>
public class SocialLoginRoute
{
	private GameScene _scene;
	private CallbackVoid _callback;

	private SocialLoginRoute() { }

	private void onEnd()
	{
		if (_callback != null)
		{
			_callback();
			_callback = null;
			_scene = null;
		}
	}

	private void loginSkip()
	{
		onEnd();
	}

	private void loginStart()
	{
		_scene.loading.show();
		SocialAuthenticate.Instance.logIn((SocialAuthData data) =>
		{
			_scene.loading.hide();
			if (data != null)
			{
				ApiAuth.Instance.makeSocialLoggenIn();
				ApiAuth.Instance.reAuthenticateUsingData(data, LoadGame.getOpenFirstSceneTask(), () => { });
			}
			else
			{
				onEnd();
			}
		});
	}

	private void showSocialLogIn()
	{
		SocialLogInPopUp.createPopUp(_scene, (SocialLogInPopUp popup) =>
		{
			popup.signalSkip.AddListener(loginSkip);
			popup.signalLogIn.AddListener(loginStart);
		});
	}

	private void start()
	{
		if (ApiAuth.Instance.isSocialLoggedIn)
		{
			onEnd();
		}
		else
		{
			showSocialLogIn();
		}
	}

	public static void start(GameScene scene, CallbackVoid callback)
	{
		var instance = new SocialLoginRoute();
		instance._scene = scene;
		instance._callback = callback;
		instance.start();
	}

	public static void logOut(GameScene scene, CallbackSuccess callback)
	{
		scene.loading.show();
		SocialAuthenticate.Instance.logOut((bool success) =>
		{
			scene.loading.hide();
			if (success)
			{
				ApiAuth.Instance.makeSocialLoggedOut();
				ApiAuth.Instance.reAuthenticateUsingData(null, LoadGame.getOpenFirstSceneTask(), () => { });
			}
			else
			{
				callback(false);
			}
		});
	}
}
