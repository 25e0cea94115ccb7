/// <summary>
/// A grate over a fruit: the fruit cannot be swapped or fall but still matches; a match or a blast
/// on it breaks the grate and leaves the fruit.
/// </summary>
public class GrateFeature : StandartLayers
{
	public GrateFeature() : base(createConfig("Grate", "grate", 650, LayerInfo.top(true, false)))
	{
	}
}
