/// <summary>
/// Baskets growing fruits of colour 6 (FruitCreatorAlgorithmExtension).
/// </summary>
public class FruitCreator6Feature : StandartLayers
{
	public FruitCreator6Feature() : base(FruitCreatorAlgorithmExtension.getConfig(6))
	{
	}
}
