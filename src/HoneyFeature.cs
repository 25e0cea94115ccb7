/// <summary>
/// Honey under the fruits: a match or a blast on the cell collects one layer for the Honey aim
/// ("The bear is hungry. He would like some honey").
/// </summary>
public class HoneyFeature : StandartLayers
{
	public const string FEATURE_NAME = "Honey";

	const string LEVEL_INFO_FIELD = "honey";

	public static readonly int ZIndex = 120;

	public HoneyFeature() : base(getConfig())
	{
	}

	static StandartLayers.Config getConfig()
	{
		LayerInfo layerInfo = new LayerInfo()
		{
			isBottomLayer = true,
			allowFruitBelow = true
		};

		return new StandartLayers.Config()
		{
			aimInfo = FeatureManager.Instance.getTaskTypeByName(TaskTypesConfig.Honey),
			featureName = FEATURE_NAME,
			levelInfoField = LEVEL_INFO_FIELD,
			drawOrder = ZIndex,
			layerInfo = layerInfo,
			removeScore = 20
		};
	}

	/// <summary>
	/// Also used by a level with bees (BeeHoneyFeature) only, which make honey.
	/// </summary>
	public override bool isUsedByLevel(LevelInfo level)
	{
		return base.isUsedByLevel(level) || level.hasField("beeHoney");
	}
}
