/*
 * Tests the match-3 core and the solver API on boards built from JSON strings. Each test seeds
 * UnityEngine.Random so that fills repeat, builds a level, then either calls SolverApi.solveLevel
 * or starts a game through startGame. It then drives swipes or detonations and checks moves, score
 * or cell contents. xUnit makes a new instance for each test, so Match3Config.init runs before
 * every test and each TestDevice is disposed after it.
 */
using System;
using System.Collections.Generic;
using Xunit;

/// <summary>
/// The match-3 core and the headless solver, through the first commit's ConsoleSolver,
/// SolverAlgorithm, GenericSolverFunction, Core_Detonation and Default_* rules.
/// </summary>
public class Match3CoreTests : IDisposable
{
	private readonly TestDevice _device = new TestDevice();

	public Match3CoreTests()
	{
		Match3Config.init();
	}

	public void Dispose()
	{
		_device.Dispose();
	}

	/// <summary>
	/// Gives a JSON array of height strings of width dots each, for example openBoard(2, 3) gives
	/// ["..","..",".."].
	/// </summary>
	static string openBoard(int width, int height)
	{
		List<string> rows = new List<string>();
		for (int y = 0; y < height; y++)
			rows.Add("\"" + new string('.', width) + "\"");
		return "[" + string.Join(",", rows) + "]";
	}

	/// <summary>
	/// A started game on the headless board view the solver uses.
	/// </summary>
	internal static ShuffleMatch3Core startGame(LevelInfo info)
	{
		// The ConsoleAnimation is set on the runner before either startGame call, and the core is
		// started before its gameRunner.
		ShuffleMatch3Core core = ShuffleMatch3Core.createGame(info, new List<Booster>());
		core.gameRunner.setAnimation(new UnityEngine.GameObject().AddComponent<ConsoleAnimation>());
		core.startGame();
		core.gameRunner.startGame();
		return core;
	}

	[Fact]
	public void SolveLevel_WonRun_ReportsTheMovesItPlayed()
	{
		// The fixed seed makes the filled board, and so the solver's run, the same every time.
		UnityEngine.Random.InitState(7);
		TestDevice.signIn();

		SolverLevelResult result = SolverApi.solveLevel("{\"moves\":30,\"colors\":4,\"table\":" + openBoard(7, 7)
			+ ",\"tasks\":[{\"type\":\"Fruits\",\"count\":3}]}");

		Assert.Equal(1, result.moves);
	}

	[Fact]
	public void SolveLevel_AimOutOfReach_Gives200()
	{
		UnityEngine.Random.InitState(3);
		// The solver tests sign in on TestDevice before calling SolverApi.solveLevel.
		TestDevice.signIn();

		SolverLevelResult result = SolverApi.solveLevel("{\"moves\":10,\"colors\":4,\"table\":" + openBoard(6, 6)
			+ ",\"tasks\":[{\"type\":\"Fruits\",\"count\":100000}]}");

		// A 100000-fruit task cannot be met in 10 moves, and this unreached case is expected to
		// report 200; score is still positive from the matches played.
		Assert.Equal(200, result.moves);
		Assert.True(result.score > 0, "score " + result.score);
	}

	[Fact]
	public void LevelScore_KeepsEveryScoreTheMatchesEarn()
	{
		UnityEngine.Random.InitState(13);
		// Replacing every dot with '1' gives a jelly layer of the same 8x8 shape as the table.
		string jelly = openBoard(8, 8).Replace('.', '1');
		ShuffleMatch3Core core = startGame(LevelInfo.createFromJSON("{\"moves\":30,\"colors\":5,\"table\":" + openBoard(8, 8)
			+ ",\"jelly\":" + jelly + ",\"tasks\":[{\"type\":\"Jelly\",\"count\":1000}]}"));

		// Each jelly cleared scores 20; 64 of them are on the board.
		for (int i = 0; i < 20 && core.game_status.score <= 150; i++)
			Assert.True(core.swipe.swipe(core.findMoves.moves[0].swipe, core.findMoves.moves[0].to));

		Assert.True(core.game_status.score > 150, "score " + core.game_status.score);
	}

	[Fact]
	public void Swipe_ThatMatchesNothing_IsUndoneWithoutUsingAMove()
	{
		UnityEngine.Random.InitState(11);
		LevelInfo info = LevelInfo.createFromJSON("{\"moves\":20,\"colors\":5,\"table\":" + openBoard(6, 6)
			+ ",\"tasks\":[{\"type\":\"Fruits\",\"count\":50}]}");
		ShuffleMatch3Core core = startGame(info);
		string before = core.algorithm.table.serialize();

		Point from = null, to = null;
		// Scans column by column for the first right-hand neighbour swap that findMoves does not
		// list.
		for (int x = 0; x + 1 < 6 && from == null; x++)
		{
			for (int y = 0; y < 6 && from == null; y++)
			{
				Point a = new Point(x, y), b = new Point(x + 1, y);
				if (!core.findMoves.moves.Exists(m => m.swipe.Equals(a) && m.to.Equals(b)))
				{
					from = a;
					to = b;
				}
			}
		}
		int swipes = 0;
		// Counts signalSwipe so the test can show the swipe was still signalled once.
		core.signalSwipe.AddListener(() => swipes++);

		Assert.True(core.swipe.swipe(from, to));

		Assert.Equal(1, swipes);
		// An unchanged serialized table and 20 moves left show the swap was reverted and not
		// counted.
		Assert.Equal(before, core.algorithm.table.serialize());
		Assert.Equal(20, core.game_status.moves);
	}

	[Fact]
	public void FirstLevel_TutorialMove_IsAMatchOnTheShippedBoard()
	{
		// LevelTutorial_HowToPlay guides (2,5) to (2,4), to match (0,4) and (1,4).
		LevelInfo info = LevelManager.Instance.getLevelById(1);
		ShuffleMatch3Core core = startGame(info);
		Table table = core.algorithm.table;
		int left = table.getCell2(0, 4).fruit.ID;
		int middle = table.getCell2(1, 4).fruit.ID;

		Assert.True(core.swipe.swipe(new Point(2, 5), new Point(2, 4)));

		Assert.Equal(info.moves - 1, core.game_status.moves);
		// After the match clears (0,4) and (1,4), refilled fruit give those cells new IDs.
		Assert.NotEqual(left, table.getCell2(0, 4).fruit.ID);
		Assert.NotEqual(middle, table.getCell2(1, 4).fruit.ID);
	}

	[Fact]
	public void FourInARow_MakesALineFruit_WhoseDetonationClearsItsRow()
	{
		UnityEngine.Random.InitState(5);
		// Colours 2..5 in a pattern with no line of three; column 4 holds 1, 1, 2, 1 from the
		// bottom and (3,2) holds 1, so swapping (3,2) with (4,2) makes four 1s in column 4.
		int width = 5, height = 6;
		int[,] colors = new int[width, height];
		for (int x = 0; x < width; x++)
			for (int y = 0; y < height; y++)
				colors[x, y] = 2 + (x + 2 * y) % 4;
		colors[4, 0] = 1;
		colors[4, 1] = 1;
		colors[4, 3] = 1;
		colors[3, 2] = 1;
		List<string> rows = new List<string>();
		// Rows are written from y = height-1 down, so the first JSON string is the top row.
		for (int y = height - 1; y >= 0; y--)
		{
			string row = "";
			for (int x = 0; x < width; x++)
				row += colors[x, y];
			rows.Add("\"" + row + "\"");
		}
		LevelInfo info = LevelInfo.createFromJSON("{\"moves\":20,\"colors\":5,\"table\":[" + string.Join(",", rows)
			+ "],\"tasks\":[{\"type\":\"Fruits\",\"count\":50}]}");
		ShuffleMatch3Core core = startGame(info);

		Assert.True(core.swipe.swipe(new Point(3, 2), new Point(4, 2)));
		Assert.Equal(19, core.game_status.moves);

		Point linePoint = null;
		core.algorithm.table.forEach((cell, p) => {
			if (cell.fruit != null && cell.fruit.type == StandartFruitType.Line)
				linePoint = p;
		});
		Assert.NotNull(linePoint);
		Cell lineCell = core.algorithm.table.getCell(linePoint);
		Assert.Equal(1, lineCell.fruit.color);
		// The line fruit keeps the matched colour 1 and is expected to run horizontally.
		Assert.Equal(StandartFruitLineDirection.Horizontal, lineCell.fruit.lineDirection);

		core.detonation.prepareForDetonation(1);
		// The detonation is given a one-point figure at the line fruit, after
		// prepareForDetonation(1).
		core.calculateDetonation.detonateMultipleFiguresAndAnimate(new List<Figure>() { Figure.createFromPoint(linePoint) }, 0);

		// Every cell in the line fruit's row must be empty, while the cell above keeps a fruit,
		// showing only that row was cleared.
		for (int x = 0; x < width; x++)
			Assert.Null(core.algorithm.table.getCell2(x, linePoint.y).fruit);
		Assert.NotNull(core.algorithm.table.getCell2(linePoint.x, linePoint.y + 1).fruit);
	}
}
