/// <summary>
/// A mystery box over a fruit: a match or a blast on it or beside it opens it, and the fruit
/// inside turns out to be a special piece (MysteryCellAlgorithmExtension).
/// </summary>
public class MysteryCellFeature : StandartLayers
{
	public const string FEATURE_NAME = "MysteryCell";

	const string LEVEL_INFO_FIELD = "mysteryCell";

	public static readonly int ZIndex = 700;

	public MysteryCellFeature() : base(getConfig())
	{
	}

	static StandartLayers.Config getConfig()
	{
		LayerInfo layerInfo = new LayerInfo()
		{
			isTopLayer = true,
			allowFruitBelow = true,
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
		return new MysteryCellAlgorithmExtension(config);
	}
}
