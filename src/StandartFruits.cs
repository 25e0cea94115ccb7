using System.Collections.Generic;

/// <summary>
/// A feature made of one kind of piece, described by a Config the way StandartLayers describes a
/// layer: the level field placing the pieces, their colour, whether they match and move, their
/// aim, and optionally an algorithm extension for their own rule. Each kind gets a fruit type of
/// its own (after the standard types) when the feature is registered.
/// </summary>
public class StandartFruits : Match3Feature
{
	public delegate AlgorithmExtension AlgorithmExtensionCreator(Config config);

	public class Config
	{
		public AimInfo aimInfo;
		public string featureName;
		public string levelInfoField;
		public int drawOrder;

		/// <summary>
		/// Given at registration; the Fruit.type of the pieces.
		/// </summary>
		public int fruitType;

		/// <summary>
		/// A playable colour; StandartFruitColor.Green (0) for a piece without colour, which never
		/// matches; Fruit.NoColor for a random colour of the level.
		/// </summary>
		public int color = StandartFruitColor.Green;

		/// <summary>
		/// A piece with a colour goes in matches of its colour and is taken off by them and by
		/// blasts; otherwise only its extension takes it off.
		/// </summary>
		public bool removedByDetonation = true;

		/// <summary>
		/// The starting Fruit.counter; 0 takes the digit of the level grid.
		/// </summary>
		public int counter;
		public int removeScore;
		public AlgorithmExtensionCreator algorithmCreator;
	}

	/// <summary>
	/// Feature name to fruit type, so registering a feature again keeps its type.
	/// </summary>
	static readonly Dictionary<string, int> fruitTypes = new Dictionary<string, int>();
	const int FirstFruitType = 10;

	public readonly Config config;

	public StandartFruits(Config config)
	{
		this.config = config;
		featureName = config.featureName;
	}

	public override void init()
	{
		int type;
		if (!fruitTypes.TryGetValue(config.featureName, out type))
		{
			type = FirstFruitType + fruitTypes.Count;
			fruitTypes[config.featureName] = type;
		}
		config.fruitType = type;
	}

	public override bool isUsedByLevel(LevelInfo level)
	{
		return hasFieldOrAim(level, config.levelInfoField, config.aimInfo);
	}

	public override AlgorithmExtension createExtension(LevelInfo level)
	{
		if (config.algorithmCreator != null)
			return config.algorithmCreator(config);
		return new Fruits_AlgorithmExtension(config);
	}
}
