// Stand-in for the analytics SDK providers (DevToDev, Facebook, Firebase, Unity Analytics): they take the calls and forward them to nothing.
public class Statistics2_DevToDev : Statistics2Provider
{
	public Statistics2_DevToDev(string appId, string key, string buildVersion)
	{
	}
}

public class Statistics2_Facebook : Statistics2Provider
{
}

public class Statistics2_Firebase : Statistics2Provider
{
	// Called when the Firebase dependency check answers (possibly from another thread).
	public static void onSdkReady(bool available)
	{
	}
}

public class Statistics2_UnityAnalytics : Statistics2Provider
{
}
