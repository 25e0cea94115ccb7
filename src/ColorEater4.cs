/// <summary>
/// Hungry animals eating fruits of colour 4 (ColorEaterAlgorithmExtension).
/// </summary>
public class ColorEater4 : StandartLayers
{
	public ColorEater4() : base(ColorEaterAlgorithmExtension.getConfig(4))
	{
	}
}
