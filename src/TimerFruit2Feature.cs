/// <summary>
/// A fruit of colour 2 with a timer (the level grid's digit, in moves): it matches like a fruit
/// of its colour; if its timer runs out first, the level is lost.
/// </summary>
public class TimerFruit2Feature : StandartFruits
{
	public const string FEATURE_NAME = "TimerFruit2";

	const string LEVEL_INFO_FIELD = "timerFruit2";

	public static readonly int ZIndex = 520;

	public TimerFruit2Feature() : base(getConfig())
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
			color = 2,
			algorithmCreator = createExtension
		};
	}

	static AlgorithmExtension createExtension(StandartFruits.Config config)
	{
		return new TimerFruitAlgorithmExtension(config);
	}
}
