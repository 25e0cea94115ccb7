/// <summary>
/// A spiral blocker: fills its cell; matches and blasts next to it break one layer.
/// </summary>
public class SpiralFeature : StandartLayers
{
	public SpiralFeature() : base(createConfig("Spiral", "spiral", 670, LayerInfo.top(false, true)))
	{
	}
}
