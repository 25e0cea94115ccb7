// Stand-in for the social network layer's setup (Social, FacebookSocial, FacebookParams, FacebookShare): takes the configuration; the network is never reached.
public static class Social
{
	public static void init(FacebookSocial social)
	{
	}
}

public class FacebookParams
{
	public string appPrefix;
}

public class FacebookSocial
{
	public FacebookSocial(FacebookParams parameters)
	{
	}
}

public static class FacebookShare
{
	public static string BackendShareUrl;
}
