using System;
using System.Collections.Generic;

/// <summary>
/// The boosters of a game: the starting ones chosen before the level (extra moves; the pieces
/// Default_StartingBoosters places) and the in-game ones. useBooster arms an in-game booster (the
/// shuffle acts at once); the next click on a cell applies it without using a move. A booster
/// that acts is spent through BoosterManager.useBooster.
/// </summary>
public class Core_Boosters
{
	public const int StartMovesBonus = 5;

	ShuffleMatch3Core core;

	public List<Booster> starting_boosters = new List<Booster>();
	readonly Dictionary<Booster, Action<Point>> appliers = new Dictionary<Booster, Action<Point>>();
	Booster activeBooster;
	bool hasActive;
	Point swipeBoosterFrom;

	public void init(ShuffleMatch3Core newCore)
	{
		core = newCore;
	}

	public void setStartingBoosters(List<Booster> boosters)
	{
		starting_boosters = boosters ?? new List<Booster>();
	}

	public void applyStartingBoosters()
	{
		if (starting_boosters.Contains(Booster.Start_Moves5))
			core.game_status.addMoves(StartMovesBonus);
	}

	/// <summary>
	/// What a booster does to the cell it is applied to (registered by the features).
	/// </summary>
	public void registerBooster(Booster booster, Action<Point> applier)
	{
		appliers[booster] = applier;
	}

	public bool hasActiveBooster
	{
		get { return hasActive; }
	}

	public Booster getActiveBooster()
	{
		return activeBooster;
	}

	public void useBooster(Booster booster)
	{
		if (booster == Booster.Shuffle)
		{
			if (core.gameRunner.isWaitingForInput)
			{
				BoosterManager.Instance.useBooster(booster);
				shuffleBoard();
			}
			return;
		}
		activeBooster = booster;
		hasActive = true;
		swipeBoosterFrom = null;
	}

	public void markActiveBoosterAsUsed()
	{
		hasActive = false;
		swipeBoosterFrom = null;
	}

	public List<Point> getPointsEligibleForBooster()
	{
		List<Point> list = new List<Point>();
		core.algorithm.table.forEach(delegate(Cell cell, Point p) {
			if (hasActive && activeBooster == Booster.Swipe ? Cell.canSwipeCell(cell) : Cell.hasFruit(cell) && Cell.canDetonateCell(cell))
				list.Add(p);
		});
		return list;
	}

	/// <summary>
	/// Applies the armed booster at point. The swap booster takes two clicks: a cell, then its
	/// neighbour, which are swapped whether they match or not.
	/// </summary>
	public bool applyActiveBooster(Point point)
	{
		if (!hasActive || !core.gameRunner.isWaitingForInput)
			return false;
		if (activeBooster == Booster.Swipe)
		{
			if (swipeBoosterFrom == null || !core.swipe.canSwipe(swipeBoosterFrom, point))
			{
				swipeBoosterFrom = Cell.canSwipeCell(core.algorithm.table.getCell(point)) ? point : null;
				return false;
			}
			Point from = swipeBoosterFrom;
			markActiveBoosterAsUsed();
			BoosterManager.Instance.useBooster(Booster.Swipe);
			core.swipe.exchange(from, point, CoreStates.Swipe);
			runDetonation(new PointPtr(from), new PointPtr(point));
			return true;
		}
		Action<Point> applier;
		if (!appliers.TryGetValue(activeBooster, out applier) || !Cell.hasFruit(core.algorithm.table.getCell(point)))
			return false;
		markActiveBoosterAsUsed();
		BoosterManager.Instance.useBooster(activeBooster);
		core.detonation.prepareForDetonation(1);
		applier(point);
		runDetonation(null, null);
		return true;
	}

	void runDetonation(PointPtr from, PointPtr to)
	{
		core.detonation.prepareForDetonation(1);
		core.detonation.startDetonation(true, true, false, from, to, true);
		core.gameRunner.finishCalculation();
	}

	/// <summary>
	/// Shuffles the board as a turn of its own (used by the shuffle booster and after extra
	/// moves on a board with no move).
	/// </summary>
	public void shuffleBoard()
	{
		core.gameRunner.startAnimationCalculation();
		core.fruitSpawn.shuffle();
		core.algorithm.table.forEach(delegate(Cell cell, Point p) {
			if (cell.fruit != null)
				core.algorithm.taskPlanner.addTask(StateChange.create(CoreStates.Shuffle, p, 500, 0, cell.fruit.ID, cell.fruit));
		});
		core.findMoves.findPossibleMoves();
		core.algorithm.startAnimation();
		core.gameRunner.finishCalculation();
	}
}
