/// <summary>
/// A collectable item of the second kind: matches and blasts next to it collect it, for the
/// Collect2 aim.
/// </summary>
public class Collect2Feature : StandartLayers
{
	public const string FEATURE_NAME = "Collect2";

	const string LEVEL_INFO_FIELD = "collect2";

	public static readonly int ZIndex = 690;

	public Collect2Feature() : base(getConfig())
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
			aimInfo = FeatureManager.Instance.getTaskTypeByName(TaskTypesConfig.Collect2),
			featureName = FEATURE_NAME,
			levelInfoField = LEVEL_INFO_FIELD,
			drawOrder = ZIndex,
			layerInfo = layerInfo,
			removeScore = 20
		};
	}
}
