/// <summary>
/// Chocolate: fills its cell and is eaten by matches and blasts next to it (each cell counts for
/// the Chocolate aim); after a move that ate none, it grows over a neighbouring fruit, and the
/// chocolate makers add to it every move (ChocolateAlgorithmExtension).
/// </summary>
public class ChocolateFeature : StandartLayers
{
	public ChocolateFeature() : base(createConfig("Chocolate", "chocolate", 630, LayerInfo.top(false, true), TaskTypesConfig.Chocolate, c => new ChocolateAlgorithmExtension(c)))
	{
	}

	/// <summary>
	/// Also used by a level with chocolate makers only, which make chocolate.
	/// </summary>
	public override bool isUsedByLevel(LevelInfo level)
	{
		return base.isUsedByLevel(level) || level.hasField("chocolateMaker");
	}
}
