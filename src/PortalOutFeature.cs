/// <summary>
/// The exit of a portal: fruits from the entrance of the same number (PortalInFeature) fall out of
/// it (PortalAlgorithmExtension). It is never removed.
/// </summary>
public class PortalOutFeature : StandartLayers
{
	public PortalOutFeature() : base(createConfig("PortalOut", "portalOut", 180, LayerInfo.bottom(), algorithmCreator: c => new PortalAlgorithmExtension(c), noDetonation: true))
	{
	}
}
