/// <summary>
/// A mystery box over a fruit: a match or a blast on it or beside it opens it, and the fruit
/// inside turns out to be a special piece (MysteryCellAlgorithmExtension).
/// </summary>
public class MysteryCellFeature : StandartLayers
{
	public MysteryCellFeature() : base(createConfig("MysteryCell", "mysteryCell", 700, LayerInfo.top(true, true), algorithmCreator: c => new MysteryCellAlgorithmExtension(c)))
	{
	}
}
