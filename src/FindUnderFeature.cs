/// <summary>
/// A lost little panda under the cover (FindUnderLayerFeature): it is found, and counts for the
/// FindUnder aim, when no cover is left on its cell ("Help to find them").
/// </summary>
public class FindUnderFeature : StandartLayers
{
	public FindUnderFeature() : base(createConfig("FindUnder", "findUnder", 140, LayerInfo.bottom(), TaskTypesConfig.FindUnder, c => new FindUnderAlgorithmExtension(c, false), noDetonation: true))
	{
	}
}
