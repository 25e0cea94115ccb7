/// <summary>
/// Hungry animals eating fruits of colour 3 (ColorEaterAlgorithmExtension).
/// </summary>
public class ColorEater3 : StandartLayers
{
	public ColorEater3() : base(ColorEaterAlgorithmExtension.getConfig(3))
	{
	}
}
