/// <summary>
/// A collectable item of the second kind: matches and blasts next to it collect it, for the
/// Collect2 aim.
/// </summary>
public class Collect2Feature : StandartLayers
{
	public Collect2Feature() : base(createConfig("Collect2", "collect2", 690, LayerInfo.top(false, true), TaskTypesConfig.Collect2))
	{
	}
}
