// Stand-in for the analytics SDK providers (DevToDev, Facebook, Firebase, Unity Analytics): they take the calls and forward them to nothing.
public class Statistics2_DevToDev : Statistics2Provider
{
	readonly string appId;
	readonly string key;
	readonly string buildVersion;

	public Statistics2_DevToDev(string appId, string key, string buildVersion)
	{
		this.appId = appId;
		this.key = key;
		this.buildVersion = buildVersion;
	}
}

public class Statistics2_Facebook : Statistics2Provider
{
}

public class Statistics2_Firebase : Statistics2Provider
{
	// Set when the Firebase dependency check answers (possibly from another thread).
	static volatile bool sdkReady;

	public static void onSdkReady(bool available)
	{
		sdkReady = available;
	}
}

public class Statistics2_UnityAnalytics : Statistics2Provider
{
}
