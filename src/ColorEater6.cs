/// <summary>
/// Hungry animals eating fruits of colour 6 (ColorEaterAlgorithmExtension).
/// </summary>
public class ColorEater6 : StandartLayers
{
	public ColorEater6() : base(ColorEaterAlgorithmExtension.getConfig(6))
	{
	}
}
