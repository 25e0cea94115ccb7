/// <summary>
/// A chocolate maker: fills its cell, cannot be broken, and puts chocolate on a neighbouring
/// fruit after every move (the chocolate feature's extension does the growing).
/// </summary>
public class ChocolateMakerFeature : StandartLayers
{
	public const string FEATURE_NAME = "ChocolateMaker";

	const string LEVEL_INFO_FIELD = "chocolateMaker";

	public static readonly int ZIndex = 640;

	public ChocolateMakerFeature() : base(getConfig())
	{
	}

	static StandartLayers.Config getConfig()
	{
		LayerInfo layerInfo = new LayerInfo()
		{
			isTopLayer = true,
			allowFruitBelow = false,
			blockMovement = true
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
