// Stand-in for the analytics log provider: writes the context and every event to the log (added by the game in a debug build).
using UnityEngine;

public class Statistics2_Log : Statistics2Provider
{
	public override void init(Statistics2.VersionData versionData)
	{
		Debug.Log("[Statistics2] init build=" + versionData.buildVersion + " install=" + versionData.analyticsInstallVersion + " active=" + versionData.analyticsActiveVersion);
	}

	public override void setPlayerContext(Statistics2.UserData userData, Statistics2.VersionData versionData)
	{
		Debug.Log("[Statistics2] player=" + userData.playerId + " level=" + userData.level + " launch=" + userData.launch);
	}

	public override void logEvent(string eventName, StatisticsParameters parameters)
	{
		Debug.Log("[Statistics2] " + eventName + " " + parameters);
	}
}
