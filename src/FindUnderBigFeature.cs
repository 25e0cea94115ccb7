/// <summary>
/// A big lost animal lying over several joined cells under the cover
/// (FindUnderBigCoverLayerFeature): it is found, and counts once for the FindUnderBig aim, when
/// none of its cells has cover left.
/// </summary>
public class FindUnderBigFeature : StandartLayers
{
	public FindUnderBigFeature() : base(createConfig("FindUnderBig", "findUnderBig", 145, LayerInfo.bottom(), TaskTypesConfig.FindUnderBig, c => new FindUnderAlgorithmExtension(c, true), noDetonation: true))
	{
	}
}
