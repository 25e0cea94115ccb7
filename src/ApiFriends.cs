using System;
using System.Collections.Generic;

/// <summary>
/// Server calls about friends: the records of the social friends who play, and claiming the prize
/// of a friend who came through the player's referral link.
/// </summary>
public class ApiFriends
{
	private const string GET_FRIENDS_URL = "/friends/get/";
	private const string USE_REFERRAL_URL = "/friends/use-referral/";

	/// <summary>
	/// The players the server holds under the social ids, each with the social id it is known by;
	/// none when the server does not answer.
	/// </summary>
	public void getFriends(List<string> socialIds, Action<List<PlayerShort>> callback)
	{
		JSONObject data = new JSONObject();
		data.set("ids", JSONArray.toArray(socialIds));
		Api.Instance.apiAuthRequest(GET_FRIENDS_URL, data, delegate(bool success, JSONType result)
		{
			JSONObject obj = result.toObject();
			callback(success && obj != null ? JSONArray.read<PlayerShort>(obj.getArray("friends")) : new List<PlayerShort>());
		});
	}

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
