/// <summary>
/// Chameleons that take the next colour of the level every move (ChameleonAlgorithmExtension).
/// </summary>
public class Chameleon1Feature : StandartFruits
{
	public Chameleon1Feature() : base(ChameleonAlgorithmExtension.getConfig(1))
	{
	}
}
