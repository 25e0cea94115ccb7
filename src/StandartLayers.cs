/// <summary>
/// A feature made of one kind of layer, described by a Config: the layer (top or bottom, what
/// it blocks), the level field holding its grid, its aim, its score, and optionally its own
/// algorithm extension. A level uses it when it has the field or an aim of its kind.
/// </summary>
public class StandartLayers : Match3Feature
{
	public delegate AlgorithmExtension AlgorithmExtensionCreator(Config config);

	public class Config
	{
		public AimInfo aimInfo;
		public string featureName;
		public string levelInfoField;
		public int drawOrder;
		public LayerInfo layerInfo;
		public Layers_DetonationInfo removeTemplate = new Layers_DetonationInfo();
		public Layers_DetonationInfo addTemplate = new Layers_DetonationInfo();
		public int removeScore;
		public AlgorithmExtensionCreator algorithmCreator;

		/// <summary>
		/// The layer is never removed by hits (it only changes through its extension).
		/// </summary>
		public bool noDetonation;
		public float layerScale = 1f;
	}

	public readonly Config config;

	/// <summary>
	/// The Config of a feature's layer, counting for the aim named aimName if any. A layer that hits
	/// remove scores 20; one that they never remove (noDetonation) scores nothing.
	/// </summary>
	public static Config createConfig(string featureName, string levelInfoField, int drawOrder, LayerInfo layerInfo, string aimName = null, AlgorithmExtensionCreator algorithmCreator = null, bool noDetonation = false)
	{
		return new Config()
		{
			aimInfo = FeatureManager.Instance.getTaskTypeByName(aimName),
			featureName = featureName,
			levelInfoField = levelInfoField,
			drawOrder = drawOrder,
			layerInfo = layerInfo,
			algorithmCreator = algorithmCreator,
			noDetonation = noDetonation,
			removeScore = noDetonation ? 0 : 20
		};
	}

	public StandartLayers(Config config)
	{
		this.config = config;
		featureName = config.featureName;
	}

	public override void init()
	{
		config.layerInfo.name = config.featureName;
		LayerInfo.register(config.layerInfo);
	}

	public override bool isUsedByLevel(LevelInfo level)
	{
		return hasFieldOrAim(level, config.levelInfoField, config.aimInfo);
	}

	public override AlgorithmExtension createExtension(LevelInfo level)
	{
		if (config.algorithmCreator != null)
			return config.algorithmCreator(config);
		return new Layers_AlgorithmExtension(config);
	}
}
