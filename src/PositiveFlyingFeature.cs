/// <summary>
/// A flying bonus on a fruit: the match that clears it sends it to the moves counter, one move
/// more.
/// </summary>
public class PositiveFlyingFeature : StandartLayers
{
	public const string FEATURE_NAME = "PositiveFlying";

	const string LEVEL_INFO_FIELD = "positiveFlying";

	public static readonly int ZIndex = 710;

	public PositiveFlyingFeature() : base(getConfig())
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
		return new FlyingAlgorithmExtension(config, 1);
	}
}
