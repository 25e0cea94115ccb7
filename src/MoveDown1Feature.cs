/// <summary>
/// An animal of the first kind to move down to the ball (MoveDownLayerFeature, or the bottom of its
/// column): it has no colour, so it never matches and no blast takes it; swaps and falls bring
/// it down, and each one arriving counts for the MoveDown1 aim.
/// </summary>
public class MoveDown1Feature : StandartFruits
{
	public const string FEATURE_NAME = "MoveDown1";

	const string LEVEL_INFO_FIELD = "moveDown1";

	public static readonly int ZIndex = 501;

	public MoveDown1Feature() : base(getConfig())
	{
	}

	static StandartFruits.Config getConfig()
	{
		return new StandartFruits.Config()
		{
			aimInfo = FeatureManager.Instance.getTaskTypeByName(TaskTypesConfig.MoveDown1),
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
