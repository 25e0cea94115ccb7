/// <summary>
/// A collectable item of the first kind: matches and blasts next to it collect it, for the
/// Collect1 aim.
/// </summary>
public class Collect1Feature : StandartLayers
{
	public const string FEATURE_NAME = "Collect1";

	const string LEVEL_INFO_FIELD = "collect1";

	public static readonly int ZIndex = 680;

	public Collect1Feature() : base(getConfig())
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
			aimInfo = FeatureManager.Instance.getTaskTypeByName(TaskTypesConfig.Collect1),
			featureName = FEATURE_NAME,
			levelInfoField = LEVEL_INFO_FIELD,
			drawOrder = ZIndex,
			layerInfo = layerInfo,
			removeScore = 20
		};
	}
}
