/// <summary>
/// Baskets growing fruits of colour 5 (FruitCreatorAlgorithmExtension).
/// </summary>
public class FruitCreator5Feature : StandartLayers
{
	public FruitCreator5Feature() : base(FruitCreatorAlgorithmExtension.getConfig(5))
	{
	}
}
