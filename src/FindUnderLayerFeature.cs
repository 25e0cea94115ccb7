/// <summary>
/// The cover hiding the lost little pandas: a match or a blast on the cell clears one layer.
/// </summary>
public class FindUnderLayerFeature : StandartLayers
{
	public const string FEATURE_NAME = "FindUnderLayer";

	const string LEVEL_INFO_FIELD = "findUnderLayer";

	public static readonly int ZIndex = 150;

	public FindUnderLayerFeature() : base(getConfig())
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
			removeScore = 20
		};
	}
}
