/// <summary>
/// Wooden boxes: a box fills its cell and stops falling fruits; matches and blasts next to it (or a
/// blast on it) break one layer, and each box broken counts for the Beton aim.
/// </summary>
public class BetonFeature : StandartLayers
{
	public BetonFeature() : base(createConfig("Beton", "beton", 600, LayerInfo.top(false, true), TaskTypesConfig.Beton))
	{
	}
}
