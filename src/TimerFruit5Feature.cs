/// <summary>
/// Timer fruits of colour 5 (TimerFruitAlgorithmExtension).
/// </summary>
public class TimerFruit5Feature : StandartFruits
{
	public TimerFruit5Feature() : base(TimerFruitAlgorithmExtension.getConfig(5))
	{
	}
}
