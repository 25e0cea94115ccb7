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

	/// <summary>
	/// Whether the level has the field or an aim of the kind: the test of the features made of one
	/// kind of layer or piece (StandartLayers, StandartFruits).
	/// </summary>
	protected static bool hasFieldOrAim(LevelInfo level, string levelInfoField, AimInfo aimInfo)
	{
		if (level.hasField(levelInfoField))
			return true;
		if (aimInfo != null)
		{
			foreach (AimPart part in level.tasks.aimParts)
			{
				if (part.aimInfo == aimInfo)
					return true;
			}
		}
		return false;
	}
}
