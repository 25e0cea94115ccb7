/// <summary>
/// A black shell with a fish in it: only a blast on its cell (a special piece) opens it, not a
/// match beside it; each fish counts for the Shell aim like the plain shell's.
/// </summary>
public class BlackShellFeature : StandartLayers
{
	public const string FEATURE_NAME = "BlackShell";

	const string LEVEL_INFO_FIELD = "blackShell";

	public static readonly int ZIndex = 620;

	public BlackShellFeature() : base(getConfig())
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
			aimInfo = FeatureManager.Instance.getTaskTypeByName(TaskTypesConfig.Shell),
			featureName = FEATURE_NAME,
			levelInfoField = LEVEL_INFO_FIELD,
			drawOrder = ZIndex,
			layerInfo = layerInfo,
			removeScore = 20
		};
	}
}
