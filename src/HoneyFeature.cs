/// <summary>
/// Honey under the fruits: a match or a blast on the cell collects one layer for the Honey aim
/// ("The bear is hungry. He would like some honey").
/// </summary>
public class HoneyFeature : StandartLayers
{
	public const string FEATURE_NAME = "Honey";

	public HoneyFeature() : base(createConfig(FEATURE_NAME, "honey", 120, LayerInfo.bottom(), TaskTypesConfig.Honey))
	{
	}

	/// <summary>
	/// Also used by a level with bees (BeeHoneyFeature) only, which make honey.
	/// </summary>
	public override bool isUsedByLevel(LevelInfo level)
	{
		return base.isUsedByLevel(level) || level.hasField("beeHoney");
	}
}
