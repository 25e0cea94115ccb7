using System;

/// <summary>
/// Server calls about friends: claiming the prize of a friend who came through the player's
/// referral link.
/// </summary>
public class ApiFriends
{
	private const string USE_REFERRAL_URL = "/friends/use-referral/";

	/// <summary>
	/// The server answers with the player, the token gone from its referral list and the prize
	/// credited.
	/// </summary>
	public void useReferralToken(string token, Action<bool> callback)
	{
		if (!ApiOnline.isOnline || string.IsNullOrEmpty(token))
		{
			callback(false);
			return;
		}

		JSONObject data = new JSONObject();
		data.set("token", token);
		Api.Instance.apiAuthRequest(USE_REFERRAL_URL, data, delegate(bool success, JSONType result)
		{
			callback(success);
		});
	}

	#region Singleton

	private static ApiFriends _instance = null;

	public static ApiFriends Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new ApiFriends();
			}
			return _instance;
		}
	}

	#endregion
}
