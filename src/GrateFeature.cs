/// <summary>
/// A grate over a fruit: the fruit cannot be swapped or fall but still matches; a match or a blast
/// on it breaks the grate and leaves the fruit.
/// </summary>
public class GrateFeature : StandartLayers
{
	public const string FEATURE_NAME = "Grate";

	const string LEVEL_INFO_FIELD = "grate";

	public static readonly int ZIndex = 650;

	public GrateFeature() : base(getConfig())
	{
	}

	static StandartLayers.Config getConfig()
	{
		LayerInfo layerInfo = new LayerInfo()
		{
			isTopLayer = true,
			allowFruitBelow = true,
			blockMovement = true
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
