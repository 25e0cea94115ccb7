/// <summary>
/// The cover hiding the big lost animals: a match or a blast on the cell clears one layer.
/// </summary>
public class FindUnderBigCoverLayerFeature : StandartLayers
{
	public const string FEATURE_NAME = "FindUnderBigCoverLayer";

	const string LEVEL_INFO_FIELD = "findUnderBigCoverLayer";

	public static readonly int ZIndex = 155;

	public FindUnderBigCoverLayerFeature() : base(getConfig())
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
