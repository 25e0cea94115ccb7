using System.Collections.Generic;
using Sources.routes.common;

/// <summary>
/// Signs the player in and runs the game's loading chain, at the start and again after a change
/// of account (social log-in or log-out) or a progress reset. The chain: the basic init of the
/// launcher, the social log-in check, the terms consent, the online check and the sign-in (on the
/// server when it answers, otherwise with the player kept on the device), the world, the friends,
/// the managers, the level resources, and then the first scene. The FirstSessionEvent Loading_*
/// steps are logged as the chain passes them.
/// </summary>
public class ApiAuth
{
	private const string STORAGE_SOCIAL_LOGGED_IN = "auth.socialLoggedIn";

	/// <summary>
	/// What the last sign-in was made with: the device entry, or the social account's data.
	/// </summary>
	private List<SocialAuthData> _auth_data;
	private bool _started;
	/// <summary>
	/// Set once a chain has initialised the managers for a signed-in player.
	/// </summary>
	private bool _managers_inited;

	/// <summary>
	/// Kept on the device, so a social log-in lasts until the player logs out.
	/// </summary>
	public bool isSocialLoggedIn
	{
		get { return KeyValue.readBool(STORAGE_SOCIAL_LOGGED_IN); }
	}

	public void makeSocialLoggenIn()
	{
		KeyValue.writeBool(STORAGE_SOCIAL_LOGGED_IN, true);
		KeyValue.flush();
	}

	public void makeSocialLoggedOut()
	{
		KeyValue.writeBool(STORAGE_SOCIAL_LOGGED_IN, false);
		KeyValue.flush();
	}

	/// <summary>
	/// The start of the game: runs the loading chain inside the loading scene, or without a progress
	/// bar when the scene did not open (null). A second start in one run signs the previous player
	/// out first, as any re-authentication does.
	/// </summary>
	public void startAuth(LoadingScene loadingScene, LoadingTask firstSceneTask, CallbackVoid callback)
	{
		if (_started)
			relogin(false);
		_started = true;
		_auth_data = ApiLoading.getAuthData();

		LoadingTask task = createLoadingTask(firstSceneTask);
		if (loadingScene != null)
			loadingScene.runLoadingTask(task, orIgnore(callback));
		else
			LoadingTaskExecutor.execute(task, callback);
	}

	/// <summary>
	/// Signs in with another account: the social account's data, or the device alone when data is
	/// null (after a log-out). The auth token of the previous account is dropped, so the server
	/// knows the player by the new data.
	/// </summary>
	public void reAuthenticateUsingData(SocialAuthData data, LoadingTask firstSceneTask, CallbackVoid callback)
	{
		relogin(true);
		_started = true;
		if (data == null)
		{
			_auth_data = ApiLoading.getAuthData();
		}
		else
		{
			_auth_data = new List<SocialAuthData>();
			_auth_data.Add(data);
		}
		LoadingScene.executeLoadingTaskInteractive(createLoadingTask(firstSceneTask), callback);
	}

	/// <summary>
	/// Signs the same player in again (after the server has reset its progress), keeping the auth
	/// token, and reloads the game from the loading scene.
	/// </summary>
	public void reAuthenticateWithSameData(LoadingTask firstSceneTask, CallbackVoid callback)
	{
		relogin(false);
		_started = true;
		if (_auth_data == null)
			_auth_data = ApiLoading.getAuthData();
		LoadingScene.executeLoadingTaskInteractive(createLoadingTask(firstSceneTask), callback);
	}

	/// <summary>
	/// Forgets the signed-in player's state in the managers, so that the next init follows the new
	/// sign-in. Dropping the token also makes a new Api; keeping it keeps the Api, whose player the
	/// sign-in replaces. The price list does not depend on the player and stays.
	/// </summary>
	private void relogin(bool dropToken)
	{
		if (_managers_inited)
		{
			_managers_inited = false;
			TaskManager.relogin();
			SaleManager.relogin();
			ShareManager.relogin();
			RequestsManager.relogin();
			PaymentsManager.relogin();
			AnalyticsManager.relogin();
		}
		if (dropToken)
		{
			Api.relogin();
		}
		else
		{
			ApiLevel.relogin();
			ApiPendingActions.relogin();
		}
	}

	/// <summary>
	/// The whole chain; the weights are the shares of the progress bar.
	/// </summary>
	private LoadingTask createLoadingTask(LoadingTask firstSceneTask)
	{
		LoadingTaskList list = new LoadingTaskList();
		list.addTask(Launcher.getLoadingTask(), 10);
		list.addTask(LoadingTaskSimple.create(checkSocialLogIn), 2);
		// The consent window opens over the loading screen and loading goes on under it.
		list.addTask(EnsureTermsOfServiceRoute.showConsentLoadingTask(), 1);
		list.addTask(LoadingTaskSimple.create(authenticate), 15);
		list.addTask(WorldHolder.Instance.getLoadingTask(), 20);
		list.addTask(LoadingTaskSimple.create(loadFriends), 2);
		list.addTask(LoadGame.getInitGameTask(), 10);
		list.addTask(LoadingTaskSimple.create(delegate (CallbackVoid done) { _managers_inited = true; done(); }), 0);
		list.addTask(getResourcesTask(), 25);
		list.addTask(logStepTask(FirstSessionEvent.Loading_Finished), 0);
		list.addTask(firstSceneTask, 15);
		return list;
	}

	/// <summary>
	/// The social network was set up by the launcher; whether the player is logged in to it is kept
	/// on the device.
	/// </summary>
	private void checkSocialLogIn(CallbackVoid done)
	{
		FirstSession.logFirstSessionStep(FirstSessionEvent.SocialSDK_Init);
		FirstSession.logFirstSessionStep(FirstSessionEvent.SocialSDK_LogInCheck);
		UnityEngine.Debug.Log("[ApiAuth] social logged in=" + isSocialLoggedIn);
		FirstSession.logFirstSessionStep(FirstSessionEvent.SocialSDK_LogInCheckFinished);
		FirstSession.logFirstSessionStep(FirstSessionEvent.SkippedStep5);
		done();
	}

	/// <summary>
	/// Signs in on the server when it answers the online check; otherwise, or when the server refuses
	/// the sign-in, with the player kept on the device (a new one on the first start).
	/// </summary>
	private void authenticate(CallbackVoid done)
	{
		FirstSession.logFirstSessionStep(FirstSessionEvent.Loading_OnlineCheck_Start);
		ApiOnline.runOnlineCheck(delegate (bool online)
		{
			FirstSession.logFirstSessionStep(online
				? FirstSessionEvent.Loading_OnlineCheck_FinishOnline
				: FirstSessionEvent.Loading_OnlineCheck_FinishOffline);
			FirstSession.logFirstSessionStep(FirstSessionEvent.Loading_Auth_Start);

			if (!online)
			{
				FirstSession.logFirstSessionStep(FirstSessionEvent.Loading_Auth_FinishFailOffline);
				Api.Instance.authenticateOffline(done);
				return;
			}

			Api.Instance.authenticate(_auth_data, delegate (bool success)
			{
				if (success)
				{
					ApiOnline.setOnlineMode();
					FirstSession.logFirstSessionStep(FirstSessionEvent.Loading_Auth_FinishSuccess);
					done();
				}
				else
				{
					FirstSession.logFirstSessionStep(FirstSessionEvent.Loading_Auth_FinishFailOnline);
					Api.Instance.authenticateOffline(done);
				}
			});
		});
	}

	/// <summary>
	/// Friends come from the social network, so a player who is not logged in to it has none.
	/// </summary>
	private void loadFriends(CallbackVoid done)
	{
		FriendsManager.Instance.load(isSocialLoggedIn, delegate
		{
			FirstSession.logFirstSessionStep(FirstSessionEvent.Loading_Friends_VendorDone);
		}, delegate
		{
			FirstSession.logFirstSessionStep(FirstSessionEvent.Loading_FriendsDone);
			done();
		});
	}

	/// <summary>
	/// The common resources (the list of level collections) and the pictures of the collection the
	/// player is in, which is known only once the player is signed in.
	/// </summary>
	private LoadingTask getResourcesTask()
	{
		LoadingTaskList list = new LoadingTaskList();
		list.addTask(LoadingTaskSimple.create(delegate (CallbackVoid done)
		{
			UnityEngine.Debug.Log("[ApiAuth] level collections: " + LevelManager.Instance.collections.Count);
			FirstSession.logFirstSessionStep(FirstSessionEvent.Loading_Resources_Common);
			done();
		}), 10);
		list.addTask(new LoadingTaskDelayed(() => LevelManager.Instance.getLoadingTask()), 90);
		list.addTask(logStepTask(FirstSessionEvent.Loading_Resources_ActiveCollection), 0);
		return list;
	}

	private static LoadingTask logStepTask(FirstSessionEvent.Info step)
	{
		return LoadingTaskSimple.create(delegate (CallbackVoid done)
		{
			FirstSession.logFirstSessionStep(step);
			done();
		});
	}

	private static CallbackVoid orIgnore(CallbackVoid callback)
	{
		return callback ?? delegate { };
	}

	#region Singleton

	private static ApiAuth _instance = null;

	public static ApiAuth Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new ApiAuth();
			}
			return _instance;
		}
	}

	#endregion
}
