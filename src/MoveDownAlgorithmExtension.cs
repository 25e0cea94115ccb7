using System;
using System.Collections.Generic;

/// <summary>
/// Collects the animals that have come down: after each move an animal on a cell with the ball
/// (MoveDownLayerFeature), or at the bottom of its column when the level has no ball, is taken
/// off and counts for the feature's aim. The solver is told how high the animals still are.
/// </summary>
public class MoveDownAlgorithmExtension : Fruits_AlgorithmExtension
{
	static readonly SolverMoveStatistics.MoveDownPenalty Penalty = new SolverMoveStatistics.MoveDownPenalty() { HEIGHT_PENALTY = -0.5f, BLOCKED_PENALTY = -1f, NOT_MOVED_PENALTY = 0f };

	int exitLayerId;

	/// <summary>
	/// The Config of the animals of one kind (MoveDown1Feature, MoveDown2Feature), each arriving
	/// counting for the aim of that kind. They have no colour, so they never match and no blast
	/// takes them; swaps and falls bring them down.
	/// </summary>
	public static StandartFruits.Config getConfig(int kind)
	{
		return new StandartFruits.Config()
		{
			aimInfo = FeatureManager.Instance.getTaskTypeByName(kind == 1 ? TaskTypesConfig.MoveDown1 : TaskTypesConfig.MoveDown2),
			featureName = "MoveDown" + kind,
			levelInfoField = "moveDown" + kind,
			drawOrder = 500 + kind,
			color = StandartFruitColor.Green,
			removedByDetonation = false,
			algorithmCreator = c => new MoveDownAlgorithmExtension(c)
		};
	}

	public MoveDownAlgorithmExtension(StandartFruits.Config config) : base(config)
	{
	}

	public override void init()
	{
		base.init();
		LayerInfo exit = Layers_AlgorithmExtension.findGameLayer(algorithm, MoveDownLayerFeature.FEATURE_NAME);
		exitLayerId = exit != null ? exit.layerId : 0;
	}

	public override List<Func<bool, bool>> getDetonationFinishCallbacks()
	{
		return new List<Func<bool, bool>>() { collectArrived };
	}

	bool collectArrived(bool moveMade)
	{
		bool any = false;
		List<Point> animals = getOwnFruitPoints();
		foreach (Point p in animals)
		{
			if (isExit(p))
			{
				removeFruitNow(p, algorithm.taskPlanner.endTime);
				any = true;
			}
		}
		addSolverStat(animals);
		return any;
	}

	bool isExit(Point p)
	{
		if (exitLayerId > 0)
			return algorithm.table.getCell(p).getLayerCount(exitLayerId) > 0;
		for (int y = p.y - 1; y >= 0; y--)
		{
			if (algorithm.table.getCell2(p.x, y).showable)
				return false;
		}
		return true;
	}

	void addSolverStat(List<Point> animals)
	{
		SolverMoveStatistics stats = core.solver.current;
		if (stats == null || animals.Count == 0)
			return;
		SolverMoveStatistics.MoveDownStat stat = new SolverMoveStatistics.MoveDownStat() { info = Penalty };
		foreach (Point p in animals)
		{
			stat.averageHeight += p.y / (float)animals.Count;
			Cell below = algorithm.table.getCell2(p.x, p.y - 1);
			if (below != null && below.blockMovement)
				stat.averageBlocked += 1f / animals.Count;
		}
		stats.moveDownStats[config.fruitType] = stat;
	}
}
