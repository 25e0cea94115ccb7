/// <summary>
/// A ship made of several layers: each match or blast next to it takes one layer off, and each
/// ship finished counts for the MultiCake aim ("Let's collect all the ships").
/// </summary>
public class MultiCakeFeature : StandartLayers
{
	public const string FEATURE_NAME = "MultiCake";

	const string LEVEL_INFO_FIELD = "multiCake";

	public static readonly int ZIndex = 740;

	public MultiCakeFeature() : base(getConfig())
	{
	}

	static StandartLayers.Config getConfig()
	{
		LayerInfo layerInfo = new LayerInfo()
		{
			isTopLayer = true,
			allowFruitBelow = false,
			blockMovement = true,
			allowNeigboorDetonation = true
		};

		return new StandartLayers.Config()
		{
			aimInfo = FeatureManager.Instance.getTaskTypeByName(TaskTypesConfig.MultiCake),
			featureName = FEATURE_NAME,
			levelInfoField = LEVEL_INFO_FIELD,
			drawOrder = ZIndex,
			layerInfo = layerInfo,
			removeScore = 20
		};
	}
}
