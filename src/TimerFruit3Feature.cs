/// <summary>
/// Timer fruits of colour 3 (TimerFruitAlgorithmExtension).
/// </summary>
public class TimerFruit3Feature : StandartFruits
{
	public TimerFruit3Feature() : base(TimerFruitAlgorithmExtension.getConfig(3))
	{
	}
}
