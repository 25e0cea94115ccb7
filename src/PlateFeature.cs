/// <summary>
/// A plate under the fruits: a match or a blast on the cell serves it, for the Plate aim.
/// </summary>
public class PlateFeature : StandartLayers
{
	public PlateFeature() : base(createConfig("Plate", "plate", 110, LayerInfo.bottom(), TaskTypesConfig.Plate))
	{
	}
}
