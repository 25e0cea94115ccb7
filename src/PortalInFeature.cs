/// <summary>
/// The entrance of a portal, paired with the exit of the same number (PortalOutFeature). It is
/// never removed.
/// </summary>
public class PortalInFeature : StandartLayers
{
	public const string FEATURE_NAME = "PortalIn";

	const string LEVEL_INFO_FIELD = "portalIn";

	public static readonly int ZIndex = 170;

	public PortalInFeature() : base(getConfig())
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
