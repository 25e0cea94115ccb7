/// <summary>
/// An animal of the second kind to move down to the ball (MoveDownLayerFeature, or the bottom of its
/// column): it has no colour, so it never matches and no blast takes it; swaps and falls bring
/// it down, and each one arriving counts for the MoveDown2 aim.
/// </summary>
public class MoveDown2Feature : StandartFruits
{
	public const string FEATURE_NAME = "MoveDown2";

	const string LEVEL_INFO_FIELD = "moveDown2";

	public static readonly int ZIndex = 502;

	public MoveDown2Feature() : base(getConfig())
	{
	}

	static StandartFruits.Config getConfig()
	{
		return new StandartFruits.Config()
		{
			aimInfo = FeatureManager.Instance.getTaskTypeByName(TaskTypesConfig.MoveDown2),
			featureName = FEATURE_NAME,
			levelInfoField = LEVEL_INFO_FIELD,
			drawOrder = ZIndex,
			color = StandartFruitColor.Green,
			removedByDetonation = false,
			algorithmCreator = createExtension
		};
	}

	static AlgorithmExtension createExtension(StandartFruits.Config config)
	{
		return new MoveDownAlgorithmExtension(config);
	}
}
