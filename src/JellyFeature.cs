/// <summary>
/// Jam under the fruits: a match or a blast on the cell clears one layer, and each cell cleared
/// counts for the Jelly aim ("We should collect the jam for the bear").
/// </summary>
public class JellyFeature : StandartLayers
{
	public const string FEATURE_NAME = "Jelly";

	const string LEVEL_INFO_FIELD = "jelly";

	public static readonly int ZIndex = 100;

	public JellyFeature() : base(getConfig())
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
			aimInfo = FeatureManager.Instance.getTaskTypeByName(TaskTypesConfig.Jelly),
			featureName = FEATURE_NAME,
			levelInfoField = LEVEL_INFO_FIELD,
			drawOrder = ZIndex,
			layerInfo = layerInfo,
			removeScore = 20
		};
	}
}
