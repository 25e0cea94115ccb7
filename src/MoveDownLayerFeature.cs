/// <summary>
/// The ball the animals are moved down to (MoveDown1Feature, MoveDown2Feature): an animal
/// reaching a cell with it is collected. It is never removed.
/// </summary>
public class MoveDownLayerFeature : StandartLayers
{
	public const string FEATURE_NAME = "MoveDownLayer";

	const string LEVEL_INFO_FIELD = "moveDownLayer";

	public static readonly int ZIndex = 160;

	public MoveDownLayerFeature() : base(getConfig())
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
			noDetonation = true,
			removeScore = 0
		};
	}
}
