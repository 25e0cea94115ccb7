/// <summary>
/// Sets up the roll-out feature as a bottom layer read from the level field "rollOut" and drawn at
/// order 200. Its config passes customCreate to the base class, so the algorithm side is a
/// RollOutAlgorithmExtension.
/// </summary>
public class RollOutFeature : StandartLayers
{
    public RollOutFeature() : base(getConfig())
    {
    }

    static StandartLayers.Config getConfig()
    {
        LayerInfo layerInfo = new LayerInfo()
        {
            allowFruitBelow = true,
            isTopLayer = false,
            isBottomLayer = true,
            allowNeigboorDetonation = true
        };

        // Removing the layer plays no detonation effect and shows the new state at once.
        Layers_DetonationInfo removeTemplate = new Layers_DetonationInfo()
        {
            showDetonationEffect = false,
            showNewImmediate = true
        };

        // The aim is looked up by the feature name. Removing the layer scores nothing, and
        // noDetonation is set for the layer.
        StandartLayers.Config config = new StandartLayers.Config()
        {
            aimInfo = FeatureManager.Instance.getTaskTypeByName(FEATURE_NAME),
            featureName = FEATURE_NAME,
            levelInfoField = LEVEL_INFO_FIELD,
            drawOrder = ZIndex,
            removeTemplate = removeTemplate,
            removeScore = 0,
            layerInfo = layerInfo,
            algorithmCreator = customCreate,
            noDetonation = true,
            layerScale = 1.0f
        };
        return config;
    }

    public override void init()
    {
        base.init();
    }

    /// <summary>
    /// Matches the creator signature the config expects.
    /// </summary>
    static AlgorithmExtension customCreate(StandartLayers.Config config)
    {
        AlgorithmExtension res = new RollOutAlgorithmExtension(config);
        return res;
    }

    public static readonly int ZIndex = 200;

    const string FEATURE_NAME = "RollOut";

    const string LEVEL_INFO_FIELD = "rollOut";

    static StandartLayers.AlgorithmExtensionCreator ss;
}
