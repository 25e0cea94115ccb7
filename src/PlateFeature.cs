/// <summary>
/// A plate under the fruits: a match or a blast on the cell serves it, for the Plate aim.
/// </summary>
public class PlateFeature : StandartLayers
{
	public const string FEATURE_NAME = "Plate";

	const string LEVEL_INFO_FIELD = "plate";

	public static readonly int ZIndex = 110;

	public PlateFeature() : base(getConfig())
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
			aimInfo = FeatureManager.Instance.getTaskTypeByName(TaskTypesConfig.Plate),
			featureName = FEATURE_NAME,
			levelInfoField = LEVEL_INFO_FIELD,
			drawOrder = ZIndex,
			layerInfo = layerInfo,
			removeScore = 20
		};
	}
}
