/// <summary>
/// A flying penalty on a fruit: the match that clears it sends it to the moves counter, one move
/// less.
/// </summary>
public class NegativeFlyingFeature : StandartLayers
{
	public NegativeFlyingFeature() : base(createConfig("NegativeFlying", "negativeFlying", 715, LayerInfo.bottom(), algorithmCreator: c => new FlyingAlgorithmExtension(c, -1)))
	{
	}
}
