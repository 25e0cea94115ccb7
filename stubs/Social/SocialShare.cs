// Stand-in for the social network's share dialog: a share answers failure.
using UnityEngine;

public class SocialShare
{
	public class Share
	{
		public string title;
		public string caption;
		public string description;
		public string image;
		public string url;
		public string refId;
	}

	static SocialShare instance;
	public static SocialShare Instance => instance ??= new SocialShare();

	public void share(Share share, CallbackSuccess callback)
	{
		Debug.Log("[Social] share \"" + share.title + "\" failed: the social network is not available");
		callback(false);
	}
}
