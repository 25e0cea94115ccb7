/// <summary>
/// A spiral blocker: fills its cell; matches and blasts next to it break one layer.
/// </summary>
public class SpiralFeature : StandartLayers
{
	public const string FEATURE_NAME = "Spiral";

	const string LEVEL_INFO_FIELD = "spiral";

	public static readonly int ZIndex = 670;

	public SpiralFeature() : base(getConfig())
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
			removeScore = 20
		};
	}
}
