/// <summary>
/// A big lost animal lying over several joined cells under the cover
/// (FindUnderBigCoverLayerFeature): it is found, and counts once for the FindUnderBig aim, when
/// none of its cells has cover left.
/// </summary>
public class FindUnderBigFeature : StandartLayers
{
	public const string FEATURE_NAME = "FindUnderBig";

	const string LEVEL_INFO_FIELD = "findUnderBig";

	public static readonly int ZIndex = 145;

	public FindUnderBigFeature() : base(getConfig())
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
			aimInfo = FeatureManager.Instance.getTaskTypeByName(TaskTypesConfig.FindUnderBig),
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
		return new FindUnderAlgorithmExtension(config, true);
	}
}
