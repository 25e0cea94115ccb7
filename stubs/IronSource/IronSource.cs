// Stand-in for the IronSource ads SDK: the agent takes the calls and logs them, no rewarded video is ever available, and the ad events never fire.
using System;
using UnityEngine;

public class IronSource
{
	static IronSource mAgent;

	public static IronSource Agent
	{
		get { if (mAgent == null) mAgent = new IronSource(); return mAgent; }
	}

	public void init(string appKey, params string[] adUnits)
	{
		Debug.Log("[IronSource stand-in] init " + appKey + " for " + string.Join(", ", adUnits));
	}

	public bool isRewardedVideoAvailable()
	{
		return false;
	}

	// With no video available there is nothing to show; the SDK then reports a failed show, which the stand-in never does.
	public void showRewardedVideo()
	{
		Debug.Log("[IronSource stand-in] showRewardedVideo: no video available");
	}

	public void onApplicationPause(bool isPaused)
	{
	}

	public void setAdaptersDebug(bool enabled)
	{
		Debug.Log("[IronSource stand-in] setAdaptersDebug " + enabled);
	}

	public void validateIntegration()
	{
		Debug.Log("[IronSource stand-in] validateIntegration: no ad network adapters");
	}
}

public class IronSourceAdUnits
{
	public static string REWARDED_VIDEO { get { return "rewardedvideo"; } }
}

public class IronSourceError
{
	readonly string description;

	public string getDescription() { return description; }
}

public class IronSourcePlacement
{
}

public class IronSourceEvents : MonoBehaviour
{
	public static event Action onRewardedVideoAdClosedEvent;
	public static event Action<IronSourcePlacement> onRewardedVideoAdRewardedEvent;
	public static event Action<IronSourceError> onRewardedVideoAdShowFailedEvent;
}
