/// <summary>
/// A fruit of colour 4 with a timer (the level grid's digit, in moves): it matches like a fruit
/// of its colour; if its timer runs out first, the level is lost.
/// </summary>
public class TimerFruit4Feature : StandartFruits
{
	public const string FEATURE_NAME = "TimerFruit4";

	const string LEVEL_INFO_FIELD = "timerFruit4";

	public static readonly int ZIndex = 520;

	public TimerFruit4Feature() : base(getConfig())
	{
	}

	static StandartFruits.Config getConfig()
	{
		return new StandartFruits.Config()
		{
			aimInfo = null,
			featureName = FEATURE_NAME,
			levelInfoField = LEVEL_INFO_FIELD,
			drawOrder = ZIndex,
			color = 4,
			algorithmCreator = createExtension
		};
	}

	static AlgorithmExtension createExtension(StandartFruits.Config config)
	{
		return new TimerFruitAlgorithmExtension(config);
	}
}
