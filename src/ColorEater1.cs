/// <summary>
/// A hungry animal that eats fruits of colour 1: each match of that colour next to it feeds it
/// one layer, and each animal fed up counts for the ColorEater aim (ColorEaterAlgorithmExtension).
/// </summary>
public class ColorEater1 : StandartLayers
{
	public const string FEATURE_NAME = "ColorEater1";

	const string LEVEL_INFO_FIELD = "colorEater1";

	public static readonly int ZIndex = 750;

	public ColorEater1() : base(getConfig())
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
			aimInfo = FeatureManager.Instance.getTaskTypeByName(TaskTypesConfig.ColorEater),
			featureName = FEATURE_NAME,
			levelInfoField = LEVEL_INFO_FIELD,
			drawOrder = ZIndex,
			layerInfo = layerInfo,
			algorithmCreator = createExtension,
			removeScore = 20
		};
	}

	static AlgorithmExtension createExtension(StandartLayers.Config config)
	{
		return new ColorEaterAlgorithmExtension(config, 1);
	}
}
