// Stand-in for the analytics provider base that the dispatcher (Statistics2) calls; a provider overrides what it forwards.
public abstract class Statistics2Provider
{
	public virtual void init(Statistics2.VersionData versionData)
	{
	}

	public virtual void setPlayerContext(Statistics2.UserData userData, Statistics2.VersionData versionData)
	{
	}

	public virtual void logEvent(string eventName, StatisticsParameters parameters)
	{
	}
}
