/// <summary>
/// A chocolate maker: fills its cell, cannot be broken, and puts chocolate on a neighbouring
/// fruit after every move (the chocolate feature's extension does the growing).
/// </summary>
public class ChocolateMakerFeature : StandartLayers
{
	public const string FEATURE_NAME = "ChocolateMaker";

	public ChocolateMakerFeature() : base(createConfig(FEATURE_NAME, "chocolateMaker", 640, LayerInfo.top(false, false), noDetonation: true))
	{
	}
}
