/// <summary>
/// Wooden boxes: a box fills its cell and stops falling fruits; matches and blasts next to it (or a
/// blast on it) break one layer, and each box broken counts for the Beton aim.
/// </summary>
public class BetonFeature : StandartLayers
{
	public const string FEATURE_NAME = "Beton";

	const string LEVEL_INFO_FIELD = "beton";

	public static readonly int ZIndex = 600;

	public BetonFeature() : base(getConfig())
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
			aimInfo = FeatureManager.Instance.getTaskTypeByName(TaskTypesConfig.Beton),
			featureName = FEATURE_NAME,
			levelInfoField = LEVEL_INFO_FIELD,
			drawOrder = ZIndex,
			layerInfo = layerInfo,
			removeScore = 20
		};
	}
}
