/// <summary>
/// A collectable item of the first kind: matches and blasts next to it collect it, for the
/// Collect1 aim.
/// </summary>
public class Collect1Feature : StandartLayers
{
	public Collect1Feature() : base(createConfig("Collect1", "collect1", 680, LayerInfo.top(false, true), TaskTypesConfig.Collect1))
	{
	}
}
