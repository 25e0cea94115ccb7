/*
 * Turns the standard rule objects into one algorithm extension. init must run first: it looks up
 * the core extension, gives every rule object the same ComboUtils, hooks the win bonus into the
 * core's detonation and registers the Bomb and Stripes boosters. The get* methods then hand the
 * algorithm fresh lists of the rule objects' members, and onGameStart places the starting
 * boosters. The properties only forward to fields of the rule objects, so other extensions can set
 * those callbacks after init.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// The standard pieces in a game: builds the Default_* rule objects and plugs their calculators,
/// creators and combos into the algorithm, in priority order (super, line, bomb, then plain).
/// The detonation callbacks of the rule objects are reachable here for the layer features.
/// </summary>
public class StandartCombinations_AlgorithmExtension : AlgorithmExtension
{
	/// <summary>
	/// Taken once for the type; the constructor copies it to extensionId so getExtension can find
	/// this extension, as init does for the core.
	/// </summary>
	public static readonly int ID = newExtensionId();

	public ShuffleMatch3Core core;
	public ComboUtils comboUtils;
	public Default_NormalFruit normalFruit;
	public Default_Lines lines;
	public Default_SuperFruit superFruit;
	public Default_Bomb bomb;
	public Default_StartingBoosters startingBoosters;

	public StandartCombinations_AlgorithmExtension()
	{
		extensionId = ID;
	}

	public override void init()
	{
		core = algorithm.getExtension<ShuffleMatch3Core>(ShuffleMatch3Core.ID);
		// Every rule object below receives this same ComboUtils, built on the core.
		comboUtils = new ComboUtils(core);
		normalFruit = new Default_NormalFruit(algorithm, comboUtils);
		lines = new Default_Lines(algorithm, comboUtils);
		superFruit = new Default_SuperFruit(algorithm, comboUtils);
		bomb = new Default_Bomb(algorithm, comboUtils);
		startingBoosters = new Default_StartingBoosters(algorithm, comboUtils);
		// An assignment, so it replaces any bonus hook set earlier on the core's detonation.
		core.detonation.hookAddBonusScore = addBonusScore;
		core.boosters.registerBooster(Booster.Bomb, normalFruit.applyBombBooster);
		core.boosters.registerBooster(Booster.Stripes, lines.applyLineBooster);
	}

	#region callbacks of the rule objects
	/// <summary>
	/// Each property reads or writes the rule object's own field, so using one before init has
	/// built lines, superFruit and bomb throws.
	/// </summary>
	public DetonationCallback beforeLineDetonationCallback
	{
		get { return lines.beforeLineDetonationCallback; }
		set { lines.beforeLineDetonationCallback = value; }
	}

	public DetonationCallback afterLineDetonationCallback
	{
		get { return lines.afterLineDetonationCallback; }
		set { lines.afterLineDetonationCallback = value; }
	}

	public DetonationCallback beforeErasingOtherInLineLine
	{
		get { return lines.beforeErasingOtherInLineLine; }
		set { lines.beforeErasingOtherInLineLine = value; }
	}

	public DetonationCallback beforeErasingOtherInLineBomb
	{
		get { return lines.beforeErasingOtherInLineBomb; }
		set { lines.beforeErasingOtherInLineBomb = value; }
	}

	public DetonationCallback beforeSuperFruitDetonationCallback
	{
		get { return superFruit.beforeSuperFruitDetonationCallback; }
		set { superFruit.beforeSuperFruitDetonationCallback = value; }
	}

	public DetonationCallback afterSuperFruitDetonationCallback
	{
		get { return superFruit.afterSuperFruitDetonationCallback; }
		set { superFruit.afterSuperFruitDetonationCallback = value; }
	}

	public Default_SuperFruit.BeforeReplacePointCallback beforeSuperFruitReplaceCallback
	{
		get { return superFruit.beforeReplacingPoint; }
		set { superFruit.beforeReplacingPoint = value; }
	}

	public DetonationCallback beforeBombDetonationCallback
	{
		get { return bomb.beforeBombDetonationCallback; }
		set { bomb.beforeBombDetonationCallback = value; }
	}

	public DetonationCallback afterBombDetonationCallback
	{
		get { return bomb.afterBombDetonationCallback; }
		set { bomb.afterBombDetonationCallback = value; }
	}

	public DetonationCallback beforeErasingOtherInBombBomb
	{
		get { return bomb.beforeErasingOtherInBombBomb; }
		set { bomb.beforeErasingOtherInBombBomb = value; }
	}
	#endregion

	public override List<FruitDetonationCalculator> getFruitCalculator()
	{
		return new List<FruitDetonationCalculator>() { superFruit.superFruit, lines.lineFruit, bomb.bombFruit, normalFruit.normalFruit };
	}

	public override List<Action<FigureDetonation>> getSpecialFruitsCreators()
	{
		return new List<Action<FigureDetonation>>() { superFruit.placeSuperInFigure, lines.placeLineInFigure, bomb.placeBombInFigure };
	}

	public override List<SwipeComboProcessor> getSwipeComboProcessors()
	{
		return new List<SwipeComboProcessor>() { superFruit.comboProcessor, lines.comboProcessor, bomb.comboProcessor };
	}

	public override void onGameStart()
	{
		startingBoosters.placeStartingBoosters();
	}

	/// <summary>
	/// The bonus after a win: each move left turns a random plain fruit into a striped piece of
	/// random direction, and they all go off.
	/// </summary>
	void addBonusScore()
	{
		List<Point> candidates = new List<Point>();
		algorithm.table.forEach(delegate(Cell cell, Point p) {
			// Only plain fruits in cells that Cell.canSwipeCell accepts qualify; special pieces
			// are skipped.
			if (Cell.canSwipeCell(cell) && cell.fruit.type == StandartFruitType.Normal)
				candidates.Add(p);
		});
		URandom.shuffleArray(candidates);
		// For example, 5 moves and 3 candidates convert 3 fruits; 2 moves and 10 candidates
		// convert 2.
		int count = Math.Min(core.game_status.moves, candidates.Count);
		for (int i = 0; i < count; i++)
		{
			Fruit fruit = algorithm.table.getCell(candidates[i]).fruit;
			fruit.type = StandartFruitType.Line;
			// Range(0, 2) on ints yields 0 or 1, so each direction comes up about half the time.
			fruit.lineDirection = UnityEngine.Random.Range(0, 2) == 0 ? StandartFruitLineDirection.Horizontal : StandartFruitLineDirection.Vertical;
			fruit.delayedDetonation = 1;
			// Each change lasts 200 ms and starts 100 ms after the previous one, so the third
			// fruit (i = 2) animates from 200 to 400.
			algorithm.taskPlanner.addTask(StateChange.create(CoreStates.FruitChanged, candidates[i], 200, i * 100, fruit.ID, fruit));
		}
		// All remaining moves are taken, including those left over when there were fewer
		// candidates than moves.
		core.game_status.subtractMoves(core.game_status.moves);
		core.detonation.detonateAndFallDownMatching();
	}
}
