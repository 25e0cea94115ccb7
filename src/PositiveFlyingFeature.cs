/// <summary>
/// A flying bonus on a fruit: the match that clears it sends it to the moves counter, one move
/// more.
/// </summary>
public class PositiveFlyingFeature : StandartLayers
{
	public PositiveFlyingFeature() : base(createConfig("PositiveFlying", "positiveFlying", 710, LayerInfo.bottom(), algorithmCreator: c => new FlyingAlgorithmExtension(c, 1)))
	{
	}
}
