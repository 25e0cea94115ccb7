/// <summary>
/// A flying penalty on a fruit: the match that clears it sends it to the moves counter, one move
/// less.
/// </summary>
public class NegativeFlyingFeature : StandartLayers
{
	public const string FEATURE_NAME = "NegativeFlying";

	const string LEVEL_INFO_FIELD = "negativeFlying";

	public static readonly int ZIndex = 715;

	public NegativeFlyingFeature() : base(getConfig())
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
		return new FlyingAlgorithmExtension(config, -1);
	}
}
