// Stand-in for the social sign-in service: the player is never logged in, log-in answers failure and no share permission is given.
using System;
using UnityEngine;

public class SocialAuthenticate
{
	static SocialAuthenticate instance;
	public static SocialAuthenticate Instance => instance ??= new SocialAuthenticate();

	// Null data means the log-in did not happen.
	public void logIn(Action<SocialAuthData> callback)
	{
		Debug.Log("[Social] log in failed: the social network is not available");
		callback(null);
	}

	// Nobody is logged in, so after the call nobody is: the log-out succeeds.
	public void logOut(Action<bool> callback)
	{
		callback(true);
	}

	public void checkSharePermissions(Action<bool> callback)
	{
		callback(false);
	}

	public void askSharePermission(Action<bool> callback)
	{
		Debug.Log("[Social] share permission not given: the social network is not available");
		callback(false);
	}
}
