/// <summary>
/// Bees under the fruits: a match on the cell makes honey there (HoneyFeature), which the next
/// match collects ("Let's create honey").
/// </summary>
public class BeeHoneyFeature : StandartLayers
{
	public const string FEATURE_NAME = "BeeHoney";

	const string LEVEL_INFO_FIELD = "beeHoney";

	public static readonly int ZIndex = 130;

	public BeeHoneyFeature() : base(getConfig())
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
			aimInfo = null,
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
		return new BeeHoneyAlgorithmExtension(config);
	}
}
