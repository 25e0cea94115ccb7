/// <summary>
/// Animals of the first kind to move down to the ball (MoveDownAlgorithmExtension).
/// </summary>
public class MoveDown1Feature : StandartFruits
{
	public MoveDown1Feature() : base(MoveDownAlgorithmExtension.getConfig(1))
	{
	}
}
