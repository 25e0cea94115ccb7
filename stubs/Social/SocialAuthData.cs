// Stand-in for the social sign-in service's auth data sent to the game server: the user's language and country.
public class SocialAuthData : JSONSupport
{
	public string userLanguage;
	public string userCountry;

	public override JSONObject toJSON()
	{
		JSONObject json = new JSONObject();
		json.set("userLanguage", userLanguage);
		json.set("userCountry", userCountry);
		return json;
	}

	public override void fromJSON(JSONObject obj)
	{
		userLanguage = obj.getString("userLanguage");
		userCountry = obj.getString("userCountry");
	}
}
