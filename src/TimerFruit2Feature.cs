/// <summary>
/// Timer fruits of colour 2 (TimerFruitAlgorithmExtension).
/// </summary>
public class TimerFruit2Feature : StandartFruits
{
	public TimerFruit2Feature() : base(TimerFruitAlgorithmExtension.getConfig(2))
	{
	}
}
