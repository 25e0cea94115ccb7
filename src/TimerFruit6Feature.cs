/// <summary>
/// Timer fruits of colour 6 (TimerFruitAlgorithmExtension).
/// </summary>
public class TimerFruit6Feature : StandartFruits
{
	public TimerFruit6Feature() : base(TimerFruitAlgorithmExtension.getConfig(6))
	{
	}
}
