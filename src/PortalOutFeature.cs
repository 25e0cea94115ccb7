/// <summary>
/// The exit of a portal: fruits from the entrance of the same number (PortalInFeature) fall out of
/// it. It is never removed.
/// </summary>
public class PortalOutFeature : StandartLayers
{
	public const string FEATURE_NAME = "PortalOut";

	const string LEVEL_INFO_FIELD = "portalOut";

	public static readonly int ZIndex = 180;

	public PortalOutFeature() : base(getConfig())
	{
	}

	static StandartLayers.Config getConfig()
	{
		LayerInfo layerInfo = new LayerInfo()
		{
			isBottomLayer = true,
			allowFruitBelow = true
		};

		return new StandartLayers.Config()
		{
			aimInfo = null,
			featureName = FEATURE_NAME,
			levelInfoField = LEVEL_INFO_FIELD,
			drawOrder = ZIndex,
			layerInfo = layerInfo,
			noDetonation = true,
			removeScore = 0
		};
	}
}
