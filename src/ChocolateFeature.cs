/// <summary>
/// Chocolate: fills its cell and is eaten by matches and blasts next to it (each cell counts for
/// the Chocolate aim); after a move that ate none, it grows over a neighbouring fruit, and the
/// chocolate makers add to it every move (ChocolateAlgorithmExtension).
/// </summary>
public class ChocolateFeature : StandartLayers
{
	public const string FEATURE_NAME = "Chocolate";

	const string LEVEL_INFO_FIELD = "chocolate";

	public static readonly int ZIndex = 630;

	public ChocolateFeature() : base(getConfig())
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
			aimInfo = FeatureManager.Instance.getTaskTypeByName(TaskTypesConfig.Chocolate),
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
		return new ChocolateAlgorithmExtension(config);
	}

	/// <summary>
	/// Also used by a level with chocolate makers only, which make chocolate.
	/// </summary>
	public override bool isUsedByLevel(LevelInfo level)
	{
		return base.isUsedByLevel(level) || level.hasField("chocolateMaker");
	}
}
