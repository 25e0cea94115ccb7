/// <summary>
/// Timer fruits of colour 1 (TimerFruitAlgorithmExtension).
/// </summary>
public class TimerFruit1Feature : StandartFruits
{
	public TimerFruit1Feature() : base(TimerFruitAlgorithmExtension.getConfig(1))
	{
	}
}
