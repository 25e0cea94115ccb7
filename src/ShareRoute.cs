/// <summary>
/// Runs a share function supplied by the caller, but only while the share checkbox is active. A
/// logged-out player is sent to social login instead, with the checkbox disabled. A logged-in
/// player has share permission checked first, and if it is missing, a popup explains it before the
/// platform is asked. A failed share or refused permission disables the checkbox, while a
/// successful share disables it only temporarily. Every branch ends in onEnd, which calls back once
/// and clears the stored references.
/// </summary>
public class ShareRoute
{
	public delegate void ShareFunction(CallbackSuccess callback);

	private GameScene _scene;
	private CallbackVoid _callback;
	private ShareFunction _shareFn;

	private ShareRoute() { }

	private void onEnd()
	{
		if (_callback != null)
		{
			_callback();
			_callback = null;
			_scene = null;
			_shareFn = null;
		}
	}

	private void performShare()
	{
		_scene.loading.show();
		_shareFn((bool success) =>
		{
			_scene.loading.hide();
			if (!success)
			{
				ShareManager.Instance.disableCheckbox();
			}
			else
			{
				ShareManager.Instance.disableCheckboxTemporary(80);
			}
			onEnd();
		});
	}

	private void sharePermissionCanceled()
	{
		ShareManager.Instance.disableCheckbox();
		onEnd();
	}
	private void askPlatformSharePermissions()
	{
		_scene.loading.show();
		SocialAuthenticate.Instance.askSharePermission((bool has_permission) =>
		{
			_scene.loading.hide();
			if (has_permission)
			{
				performShare();
			}
			else
			{
				sharePermissionCanceled();
			}
		});
	}
	private void askSharePermissions()
	{
		// The first handler is the cancel path, and the second continues to the platform
		// permission request.
		SharePermissionsPopUp.create(
			_scene,
			sharePermissionCanceled,
			askPlatformSharePermissions);
	}
	private void checkPermissions()
	{
		_scene.loading.show();
		SocialAuthenticate.Instance.checkSharePermissions((bool has_permissions) =>
		{
			_scene.loading.hide();
			if (has_permissions)
			{
				performShare();
			}
			else
			{
				askSharePermissions();
			}
		});
	}

	private void loggedInShare()
	{
		checkPermissions();
	}
	private void askToLogin()
	{
		ShareManager.Instance.disableCheckbox();
		// Whenever the login route calls back, this route ends without sharing.
		SocialLoginRoute.start(
			_scene,
			onEnd);
	}

	private void start()
	{
		if (!ShareManager.Instance.isActiveCheckBox())
		{
			onEnd();
			return;
		}

		if (ApiAuth.Instance.isSocialLoggedIn)
		{
			loggedInShare();
		}
		else
		{
			askToLogin();
		}
	}

	public static void startShare(GameScene scene, ShareFunction share_fn, CallbackVoid callback)
	{
		var instance = new ShareRoute();
		instance._scene = scene;
		instance._callback = callback;
		instance._shareFn = share_fn;
		instance.start();
	}
}
