/// <summary>
/// Hungry animals eating fruits of colour 5 (ColorEaterAlgorithmExtension).
/// </summary>
public class ColorEater5 : StandartLayers
{
	public ColorEater5() : base(ColorEaterAlgorithmExtension.getConfig(5))
	{
	}
}
