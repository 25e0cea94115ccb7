/// <summary>
/// The entrance of a portal, paired with the exit of the same number (PortalOutFeature). It is
/// never removed.
/// </summary>
public class PortalInFeature : StandartLayers
{
	public PortalInFeature() : base(createConfig("PortalIn", "portalIn", 170, LayerInfo.bottom(), noDetonation: true))
	{
	}
}
