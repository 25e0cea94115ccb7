// Stand-in for the social network layer's setup (Social, FacebookSocial, FacebookParams, FacebookShare): keeps the configuration; the network is never reached.
public static class Social
{
	static FacebookSocial network;

	public static void init(FacebookSocial social)
	{
		network = social;
	}
}

public class FacebookParams
{
	public string appPrefix;
}

public class FacebookSocial
{
	readonly FacebookParams parameters;

	public FacebookSocial(FacebookParams parameters)
	{
		this.parameters = parameters;
	}
}

public static class FacebookShare
{
	public static string BackendShareUrl;
}
