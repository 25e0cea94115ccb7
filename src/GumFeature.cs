/// <summary>
/// Gum stuck on a fruit: the fruit cannot be swapped or fall but still matches; a match on it or
/// beside it takes one layer of gum off.
/// </summary>
public class GumFeature : StandartLayers
{
	public const string FEATURE_NAME = "Gum";

	const string LEVEL_INFO_FIELD = "gum";

	public static readonly int ZIndex = 660;

	public GumFeature() : base(getConfig())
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
			removeScore = 20
		};
	}
}
