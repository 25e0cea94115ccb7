/// <summary>
/// A chameleon: a piece of a random colour of the level that matches like a fruit and counts for
/// the Chameleon aim when taken off; every move it takes the next colour of the level.
/// </summary>
public class Chameleon1Feature : StandartFruits
{
	public const string FEATURE_NAME = "Chameleon1";

	const string LEVEL_INFO_FIELD = "chameleon1";

	public static readonly int ZIndex = 510;

	public Chameleon1Feature() : base(getConfig())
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
			counter = 1,
			algorithmCreator = createExtension
		};
	}

	static AlgorithmExtension createExtension(StandartFruits.Config config)
	{
		return new ChameleonAlgorithmExtension(config);
	}
}
