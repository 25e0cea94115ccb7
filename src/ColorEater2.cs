/// <summary>
/// Hungry animals eating fruits of colour 2 (ColorEaterAlgorithmExtension).
/// </summary>
public class ColorEater2 : StandartLayers
{
	public ColorEater2() : base(ColorEaterAlgorithmExtension.getConfig(2))
	{
	}
}
