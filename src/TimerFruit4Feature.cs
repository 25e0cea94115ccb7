/// <summary>
/// Timer fruits of colour 4 (TimerFruitAlgorithmExtension).
/// </summary>
public class TimerFruit4Feature : StandartFruits
{
	public TimerFruit4Feature() : base(TimerFruitAlgorithmExtension.getConfig(4))
	{
	}
}
