using System.Collections.Generic;

/// <summary>
/// The match-3 game of one level: the algorithm extension that owns the turn loop and its parts
/// (swipe, figure and move search, detonation, fall, aims, boosters, solver statistics). Built by
/// createGame from the features registered with FeatureManager.
/// </summary>
public class ShuffleMatch3Core : AlgorithmExtension
{
	public static readonly int ID = newExtensionId();

	public LevelInfo level_info;
	public GameStatus game_status;

	public readonly Core_GameRunner gameRunner = new Core_GameRunner();
	public readonly Core_Swipe swipe = new Core_Swipe();
	public readonly Core_FindFigures findFigures = new Core_FindFigures();
	public readonly Core_FindMoves findMoves = new Core_FindMoves();
	public readonly Core_FallDown fallDown = new Core_FallDown();
	public readonly Core_FruitSpawn fruitSpawn = new Core_FruitSpawn();
	public readonly Core_Detonation detonation = new Core_Detonation();
	public readonly Core_CalculateDetonation calculateDetonation = new Core_CalculateDetonation();
	public readonly Core_Aims aims = new Core_Aims();
	public readonly Core_Boosters boosters = new Core_Boosters();
	public readonly Core_Solver solver = new Core_Solver();
	public readonly Core_Input input = new Core_Input();

	[System.NonSerialized]
	public SignalVoid signalSwipe = new SignalVoid();
	[System.NonSerialized]
	public SignalVoid signalWin = new SignalVoid();
	[System.NonSerialized]
	public SignalVoid signalLose = new SignalVoid();
	[System.NonSerialized]
	public SignalVoid signalLoseNoMoves = new SignalVoid();
	[System.NonSerialized]
	public SignalVoid signalBonusScoreAdded = new SignalVoid();

	/// <summary>
	/// False until startGame has filled the board; aims count only after that.
	/// </summary>
	public bool gameStarted;

	/// <summary>
	/// True while the solver tries a move out on a copy of the board.
	/// </summary>
	public bool simulating;

	public ShuffleMatch3Core()
	{
		extensionId = ID;
	}

	/// <summary>
	/// Builds the game of a level with the registered features; CoreShuffleMatch3 must be one.
	/// </summary>
	public static ShuffleMatch3Core createGame(LevelInfo level, List<Booster> startingBoosters)
	{
		Algorithm algorithm = new Algorithm(level);
		foreach (Match3Feature feature in FeatureManager.Instance.features)
		{
			if (!feature.isUsedByLevel(level))
				continue;
			AlgorithmExtension ext = feature.createExtension(level);
			if (ext != null)
				algorithm.addExtension(ext);
		}
		ShuffleMatch3Core core = algorithm.getExtension<ShuffleMatch3Core>(ID);
		if (core == null)
			throw new System.InvalidOperationException("CoreShuffleMatch3 is not registered with FeatureManager (Match3Config.init)");
		core.boosters.setStartingBoosters(startingBoosters);
		algorithm.init();
		return core;
	}

	public override void init()
	{
		level_info = algorithm.level;
		game_status = new GameStatus(level_info.moves, level_info.tasks.clone());
		gameRunner.init(this);
		swipe.init(this);
		findFigures.init(this);
		findMoves.init(this);
		fallDown.init(this);
		fruitSpawn.init(this);
		detonation.init(this);
		detonation.hookAddBonusScore = delegate {};
		calculateDetonation.init(this);
		aims.init(this);
		boosters.init(this);
		solver.init(this);
		input.init(this);
	}

	/// <summary>
	/// Sets the board up: the extensions' start work, random fruits on the empty cells, any
	/// matches the level's own fruits make cleared away, and at least one possible move.
	/// </summary>
	public void startGame()
	{
		gameStarted = false;
		calculateDetonation.allowScore = false;
		boosters.applyStartingBoosters();
		foreach (AlgorithmExtension ext in algorithm.extensions)
			ext.onGameStart();
		fruitSpawn.fillBoard();

		if (findFigures.findFigures().Count > 0)
		{
			detonation.prepareForDetonation(1);
			detonation.detonateAndFallDownMatching();
		}
		findMoves.findPossibleMoves();
		for (int i = 0; i < 20 && findMoves.moves.Count == 0; i++)
		{
			fruitSpawn.shuffle();
			findMoves.findPossibleMoves();
		}

		algorithm.taskPlanner.clear();
		detonation.currentIteration = 1;
		gameRunner.calculationActive = false;
		calculateDetonation.calculatedScore = 0;
		calculateDetonation.allowScore = true;
		gameStarted = true;
	}

	public override void onUserInputSet(UserInput input)
	{
		ShuffleMatch3Input matchInput = input as ShuffleMatch3Input;
		if (matchInput != null)
		{
			matchInput.setGameManager(this);
			if (algorithm.animation != null)
				matchInput.init(algorithm.animation);
		}
	}

	/// <summary>
	/// The board and the state of play as JSON: {"moves", "score", "aims": [left...], "table":
	/// [rows top first, see Table.serialize]}.
	/// </summary>
	public string serializeTable()
	{
		JSONObject obj = new JSONObject();
		obj.set("moves", game_status.moves);
		obj.set("score", game_status.score);
		JSONArray aimsLeft = new JSONArray();
		foreach (AimPart part in game_status.aims.aimParts)
		{
			JSONObject a = part.toJSON();
			a.set("remaining", part.remaining);
			aimsLeft.Add(a);
		}
		obj.set("aims", aimsLeft);
		List<string> rows = new List<string>(algorithm.table.serialize().TrimEnd('\n').Split('\n'));
		obj.set("table", JSONArray.toArray(rows));
		return obj.ToString();
	}

	public void destroy()
	{
		signalSwipe.RemoveAllListeners();
		signalWin.RemoveAllListeners();
		signalLose.RemoveAllListeners();
		signalLoseNoMoves.RemoveAllListeners();
		signalBonusScoreAdded.RemoveAllListeners();
		input.hook_setClickPoint = null;
		algorithm.destroy();
	}
}
