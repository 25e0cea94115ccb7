/// <summary>
/// A lost little panda under the cover (FindUnderLayerFeature): it is found, and counts for the
/// FindUnder aim, when no cover is left on its cell ("Help to find them").
/// </summary>
public class FindUnderFeature : StandartLayers
{
	public const string FEATURE_NAME = "FindUnder";

	const string LEVEL_INFO_FIELD = "findUnder";

	public static readonly int ZIndex = 140;

	public FindUnderFeature() : base(getConfig())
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
			aimInfo = FeatureManager.Instance.getTaskTypeByName(TaskTypesConfig.FindUnder),
			featureName = FEATURE_NAME,
			levelInfoField = LEVEL_INFO_FIELD,
			drawOrder = ZIndex,
			layerInfo = layerInfo,
			noDetonation = true,
			algorithmCreator = createExtension,
			removeScore = 0
		};
	}

	static AlgorithmExtension createExtension(StandartLayers.Config config)
	{
		return new FindUnderAlgorithmExtension(config, false);
	}
}
