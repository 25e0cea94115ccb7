/// <summary>
/// A shell with a fish in it: matches and blasts next to it open it, and each fish counts for the
/// Shell aim ("Feed the penguin with the fish").
/// </summary>
public class ShellFeature : StandartLayers
{
	public const string FEATURE_NAME = "Shell";

	const string LEVEL_INFO_FIELD = "shell";

	public static readonly int ZIndex = 610;

	public ShellFeature() : base(getConfig())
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
			aimInfo = FeatureManager.Instance.getTaskTypeByName(TaskTypesConfig.Shell),
			featureName = FEATURE_NAME,
			levelInfoField = LEVEL_INFO_FIELD,
			drawOrder = ZIndex,
			layerInfo = layerInfo,
			removeScore = 20
		};
	}
}
