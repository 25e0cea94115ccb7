/// <summary>
/// A basket growing fruits of colour 6: every third match or blast next to it grows a new fruit
/// of that colour on a neighbouring cell ("Collect fruits 3 times near to create new
/// strawberry"). It is never broken.
/// </summary>
public class FruitCreator6Feature : StandartLayers
{
	public const string FEATURE_NAME = "FruitCreator6";

	const string LEVEL_INFO_FIELD = "fruitCreator6";

	public static readonly int ZIndex = 720;

	public FruitCreator6Feature() : base(getConfig())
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
		return new FruitCreatorAlgorithmExtension(config, 6);
	}
}
