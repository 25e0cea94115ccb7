/// <summary>
/// Chameleons that take the next colour of the level every 3 moves (ChameleonAlgorithmExtension).
/// </summary>
public class Chameleon3Feature : StandartFruits
{
	public Chameleon3Feature() : base(ChameleonAlgorithmExtension.getConfig(3))
	{
	}
}
