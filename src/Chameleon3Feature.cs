/// <summary>
/// A chameleon: a piece of a random colour of the level that matches like a fruit and counts for
/// the Chameleon aim when taken off; every 3 moves it takes the next colour of the level.
/// </summary>
public class Chameleon3Feature : StandartFruits
{
	public const string FEATURE_NAME = "Chameleon3";

	const string LEVEL_INFO_FIELD = "chameleon3";

	public static readonly int ZIndex = 510;

	public Chameleon3Feature() : base(getConfig())
	{
	}

	static StandartFruits.Config getConfig()
	{
		return new StandartFruits.Config()
		{
			aimInfo = FeatureManager.Instance.getTaskTypeByName(TaskTypesConfig.Chameleon),
			featureName = FEATURE_NAME,
			levelInfoField = LEVEL_INFO_FIELD,
			drawOrder = ZIndex,
			color = Fruit.NoColor,
			counter = 3,
			algorithmCreator = createExtension
		};
	}

	static AlgorithmExtension createExtension(StandartFruits.Config config)
	{
		return new ChameleonAlgorithmExtension(config);
	}
}
