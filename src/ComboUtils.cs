using System.Collections.Generic;

/// <summary>
/// Helpers the standard piece rules share: the core, the fruit aim's task type, where a new
/// special piece goes, the result of removing a fruit, and the chain step for scores.
/// </summary>
public class ComboUtils
{
	public const int EraseTime = 180;

	public readonly ShuffleMatch3Core core;
	public Default_NormalFruit normalFruit;

	/// <summary>
	/// Task type of the "collect fruits" aim (-1 when it is not registered).
	/// </summary>
	public readonly int Task_AimFruits = -1;

	public ComboUtils(ShuffleMatch3Core core)
	{
		this.core = core;
		AimInfo fruits = FeatureManager.Instance.getTaskTypeByName(TaskTypesConfig.Fruits);
		if (fruits != null)
			Task_AimFruits = fruits.taskType;
	}

	/// <summary>
	/// The chain step of the detonation running now: 1 for the swap's own match, 2 for what the
	/// first fall makes match, and so on.
	/// </summary>
	public int getIterationCoeficient()
	{
		return System.Math.Max(1, core.detonation.currentIteration);
	}

	public bool isColorSupportedForCombos(Fruit fruit)
	{
		return Fruit.hasColor(fruit) && StandartCombinations.allowedColors.Contains(fruit.color);
	}

	/// <summary>
	/// A removed fruit also hits the layer under it and the neighbouring cells.
	/// </summary>
	public FruitDetonationResult createFruitNormalResult(Fruit fruit, int delay)
	{
		FruitDetonationResult result = new FruitDetonationResult();
		result.removeBottomLayer = true;
		result.propagateToNeighboors = true;
		result.propagateToNeighboorsDelay = delay;
		return result;
	}

	/// <summary>
	/// The cell of the line that gets the special piece the figure makes: the swapped cell if it
	/// is in the line, otherwise the cell nearest the middle. It must hold a plain fruit not
	/// already taken by another piece of the same detonation.
	/// </summary>
	public PointPtr findEmptySpaceForSpecialFruit(Line line, SwipeInfo swipeInfo, FigureDetonation info)
	{
		List<Point> linePoints = line.getPoints();
		int middle = linePoints.Count / 2;
		List<Point> points = new List<Point>();
		for (int d = 0; d <= middle; d++)
		{
			if (middle + d < linePoints.Count)
				points.Add(linePoints[middle + d]);
			if (d > 0 && middle - d >= 0)
				points.Add(linePoints[middle - d]);
		}
		List<Point> candidates = new List<Point>();
		if (swipeInfo != null)
		{
			if (line.contains(swipeInfo.to))
				candidates.Add(swipeInfo.to);
			if (line.contains(swipeInfo.swipe))
				candidates.Add(swipeInfo.swipe);
		}
		candidates.AddRange(points);
		foreach (Point p in candidates)
		{
			Cell cell = core.algorithm.table.getCell(p);
			if (Cell.hasFruit(cell) && cell.fruit.type == StandartFruitType.Normal && !info.replaceFruitsDuringDetonation.ContainsKey(p))
				return new PointPtr(p);
		}
		return null;
	}

	/// <summary>
	/// Takes the fruit off a cell as a plain clear, without its own effect (used for the pieces
	/// of a swap combo).
	/// </summary>
	public void simpleEraseCell(int delay, FigureDetonation info, Point point)
	{
		Cell cell = core.algorithm.table.getCell(point);
		if (!Cell.hasFruit(cell))
			return;
		Fruit fruit = cell.fruit;
		cell.fruit = null;
		info.addAnimationAction(point, StateChange.create(DefaultFruitStates.DetonateNormal, point, EraseTime, delay, fruit.ID, new Default_DetonateInfo()));
		core.aims.onAimIsCollected(delay, info, point, Task_AimFruits, fruit.color);
	}
}
