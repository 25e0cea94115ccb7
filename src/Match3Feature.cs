/// <summary>
/// A rule set a level can use (the core, the standard pieces, a kind of layer...). Registered
/// once with FeatureManager; for each game whose level uses it, it creates the AlgorithmExtension
/// that plays its part.
/// </summary>
public class Match3Feature
{
	public string featureName = "";

	/// <summary>
	/// Called once when the feature is registered.
	/// </summary>
	public virtual void init()
	{
	}

	public virtual bool isUsedByLevel(LevelInfo level)
	{
		return true;
	}

	public virtual AlgorithmExtension createExtension(LevelInfo level)
	{
		return null;
	}
}
