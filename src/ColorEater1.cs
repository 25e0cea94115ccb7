/// <summary>
/// Hungry animals eating fruits of colour 1 (ColorEaterAlgorithmExtension).
/// </summary>
public class ColorEater1 : StandartLayers
{
	public ColorEater1() : base(ColorEaterAlgorithmExtension.getConfig(1))
	{
	}
}
