/// <summary>
/// A rock: fills its cell, stops falling fruits and is never broken.
/// </summary>
public class RockFeature : StandartLayers
{
	public const string FEATURE_NAME = "Rock";

	const string LEVEL_INFO_FIELD = "rock";

	public static readonly int ZIndex = 730;

	public RockFeature() : base(getConfig())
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
