using System.Collections.Generic;

/// <summary>
/// What the game signs in with when no social account is used: one device entry. The server knows
/// the device by the auth token it handed out before (Api sends it as "a_token"); Api fills in the
/// entry's language and country.
/// </summary>
public static class ApiLoading
{
	public static List<SocialAuthData> getAuthData()
	{
		List<SocialAuthData> data = new List<SocialAuthData>();
		data.Add(new SocialAuthData());
		return data;
	}
}
