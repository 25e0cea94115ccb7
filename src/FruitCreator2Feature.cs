/// <summary>
/// Baskets growing fruits of colour 2 (FruitCreatorAlgorithmExtension).
/// </summary>
public class FruitCreator2Feature : StandartLayers
{
	public FruitCreator2Feature() : base(FruitCreatorAlgorithmExtension.getConfig(2))
	{
	}
}
