/// <summary>
/// Animals of the second kind to move down to the ball (MoveDownAlgorithmExtension).
/// </summary>
public class MoveDown2Feature : StandartFruits
{
	public MoveDown2Feature() : base(MoveDownAlgorithmExtension.getConfig(2))
	{
	}
}
