/*
 * Plays a move out on a copy of the board for the solver and measures what it collected. Every
 * piece of shared state the trial touches is saved first: the table, planner, game status, moves,
 * ID counter, score, detonation iteration, runner flags and each extension's state. The copies are
 * installed, and the animation is silenced with scoring off and simulating set. The finally block
 * puts every saved value back, even when the move is rejected or detonation throws. While current
 * is set, onFruitCreated and onLayerChanged add to the trial's statistics; outside a trial they do
 * nothing.
 */
using System.Collections.Generic;

/// <summary>
/// Tries moves out for the solver. getMoveStatistics plays a move on a copy of the board and
/// the game status, silently and without score, notes what it did, and puts everything back.
/// </summary>
public class Core_Solver
{
	ShuffleMatch3Core core;

	/// <summary>
	/// The statistics of the move being tried, or null outside a trial.
	/// </summary>
	public SolverMoveStatistics current;

	public void init(ShuffleMatch3Core newCore)
	{
		core = newCore;
	}

	public void onFruitCreated(Fruit fruit)
	{
		if (current != null)
			current.addFruitCreated(fruit.type);
	}

	public void onLayerChanged(LayerInfo info, int delta)
	{
		if (current != null)
			current.addLayerChange(info, delta);
	}

	public SolverMoveStatistics getMoveStatistics(GameMove move)
	{
		SolverMoveStatistics stats = new SolverMoveStatistics();
		Algorithm algorithm = core.algorithm;

		Table savedTable = algorithm.table;
		TaskPlanner savedPlanner = algorithm.taskPlanner;
		GameStatus savedStatus = core.game_status;
		List<GameMove> savedMoves = core.findMoves.moves;
		int savedLastId = algorithm.lastID;
		bool savedAllowScore = core.calculateDetonation.allowScore;
		int savedScore = core.calculateDetonation.calculatedScore;
		int savedIteration = core.detonation.currentIteration;
		bool savedCalculation = core.gameRunner.calculationActive;
		int savedMovesMade = core.gameRunner.movesMade;
		List<object> savedExtensions = new List<object>();
		foreach (AlgorithmExtension ext in algorithm.extensions)
			savedExtensions.Add(ext.saveState());

		algorithm.table = savedTable.clone();
		algorithm.taskPlanner = new TaskPlanner();
		algorithm.silent = true;
		core.game_status = savedStatus.clone();
		core.calculateDetonation.allowScore = false;
		core.simulating = true;
		// The aims recorded are those of the real status, not the clone the trial changes.
		stats.tasks = savedStatus.aims;
		current = stats;
		try
		{
			// A move onto its own cell, or one that cannot be swapped, returns empty statistics;
			// the finally block still restores everything.
			if (move.swipe.Equals(move.to) || !core.swipe.canSwipe(move.swipe, move.to))
				return stats;
			core.swipe.exchange(move.swipe, move.to, CoreStates.Swipe);
			core.detonation.prepareForDetonation(1);
			core.detonation.startDetonation(false, false, true, new PointPtr(move.swipe), new PointPtr(move.to), false);

			List<AimPart> before = savedStatus.aims.aimParts;
			List<AimPart> after = core.game_status.aims.aimParts;
			// Aim parts before and after are paired by index. With remaining 5 before and 2 after,
			// the move collected 3; an aim that reaches 0 also counts as a finished order.
			for (int i = 0; i < before.Count && i < after.Count; i++)
			{
				int collected = before[i].remaining - after[i].remaining;
				if (collected > 0)
				{
					SolverMoveStatistics.AimStat aimStat = new SolverMoveStatistics.AimStat();
					aimStat.aim = before[i];
					aimStat.collectedByMove = collected;
					stats.aimStats.Add(aimStat);
					if (after[i].remaining == 0)
						stats.finishedOrders.Add(before[i]);
				}
			}
		}
		finally
		{
			current = null;
			core.simulating = false;
			algorithm.silent = false;
			algorithm.table = savedTable;
			algorithm.taskPlanner = savedPlanner;
			// Restoring lastID hands the IDs used by trial fruits out again.
			algorithm.lastID = savedLastId;
			core.game_status = savedStatus;
			core.findMoves.moves = savedMoves;
			core.calculateDetonation.allowScore = savedAllowScore;
			core.calculateDetonation.calculatedScore = savedScore;
			core.detonation.currentIteration = savedIteration;
			core.gameRunner.calculationActive = savedCalculation;
			core.gameRunner.movesMade = savedMovesMade;
			// The trial's exchange recorded a swap, so it is cleared rather than left to the real
			// game.
			core.swipe.clearLastSwipeInfo();
			// The saved extension states are restored by index, in the order they were saved.
			for (int i = 0; i < algorithm.extensions.Count; i++)
				algorithm.extensions[i].restoreState(savedExtensions[i]);
		}
		return stats;
	}
}
