/// <summary>
/// Gum stuck on a fruit: the fruit cannot be swapped or fall but still matches; a match on it or
/// beside it takes one layer of gum off.
/// </summary>
public class GumFeature : StandartLayers
{
	public GumFeature() : base(createConfig("Gum", "gum", 660, LayerInfo.top(true, true)))
	{
	}
}
