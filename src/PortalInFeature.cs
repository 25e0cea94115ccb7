/// <summary>
/// The entrance of a portal, paired with the exit of the same number (PortalOutFeature). It is
/// never removed.
/// </summary>
public class PortalInFeature : StandartLayers
{
	public const string FEATURE_NAME = "PortalIn";

	public PortalInFeature() : base(createConfig(FEATURE_NAME, "portalIn", 170, LayerInfo.bottom(), noDetonation: true))
	{
	}
}
