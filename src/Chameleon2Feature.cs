/// <summary>
/// Chameleons that take the next colour of the level every 2 moves (ChameleonAlgorithmExtension).
/// </summary>
public class Chameleon2Feature : StandartFruits
{
	public Chameleon2Feature() : base(ChameleonAlgorithmExtension.getConfig(2))
	{
	}
}
