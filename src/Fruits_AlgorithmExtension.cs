using System.Collections.Generic;

/// <summary>
/// A piece feature in a game: puts its pieces on the cells its level grid names, takes a piece
/// with a colour off when a match or a blast hits it (counting it for the feature's aim, or for
/// the fruits aim of its colour), and gives its subclasses the pieces on the board.
/// </summary>
public class Fruits_AlgorithmExtension : AlgorithmExtension
{
	protected readonly StandartFruits.Config config;

	public AimInfo aim;
	public ShuffleMatch3Core core;
	public StandartCombinations_AlgorithmExtension standartCombinations;

	public Fruits_AlgorithmExtension(StandartFruits.Config config)
	{
		this.config = config;
		aim = config.aimInfo;
	}

	public override void init()
	{
		core = algorithm.getExtension<ShuffleMatch3Core>(ShuffleMatch3Core.ID);
		standartCombinations = algorithm.getExtension<StandartCombinations_AlgorithmExtension>(StandartCombinations_AlgorithmExtension.ID);
		int[,] grid = algorithm.level.getLayerGrid(config.levelInfoField);
		if (grid == null)
			return;
		algorithm.table.forEach(delegate(Cell cell, Point p) {
			if (grid[p.x, p.y] > 0 && cell.showable && !cell.blockMovement)
				cell.fruit = createFruit(grid[p.x, p.y]);
		});
	}

	public Fruit createFruit(int gridValue = 1)
	{
		int color = config.color == Fruit.NoColor ? core.fruitSpawn.randomColor() : config.color;
		Fruit fruit = new Fruit(algorithm.NextID, color, config.fruitType, 0);
		fruit.counter = config.counter > 0 ? config.counter : gridValue;
		return fruit;
	}

	public bool isOwnFruit(Cell cell)
	{
		return Cell.hasFruit(cell) && cell.fruit.type == config.fruitType;
	}

	/// <summary>
	/// The points holding this feature's pieces, column by column from the bottom.
	/// </summary>
	public List<Point> getOwnFruitPoints()
	{
		List<Point> list = new List<Point>();
		algorithm.table.forEach(delegate(Cell cell, Point p) {
			if (isOwnFruit(cell))
				list.Add(p);
		});
		return list;
	}

	public override List<FruitDetonationCalculator> getFruitCalculator()
	{
		if (!config.removedByDetonation)
			return null;
		return new List<FruitDetonationCalculator>() { removeFruit };
	}

	/// <summary>
	/// Like a plain fruit: a match or a blast on the cell takes the piece off, a neighbour's
	/// match does not.
	/// </summary>
	protected virtual FruitDetonationResult removeFruit(int delay, FigureDetonation info, Point point, Cell cell, bool isNeighbour, CellDetonationAnimationArguments animationArguments = null)
	{
		if (isNeighbour || !isOwnFruit(cell))
			return null;
		Fruit fruit = cell.fruit;
		cell.fruit = info.getReplacementFruit(point);
		info.addAnimationAction(point, StateChange.create(DefaultFruitStates.DetonateNormal, point, ComboUtils.EraseTime, delay, fruit.ID, new Default_DetonateInfo()));
		if (config.removeScore != 0)
			info.addPointScore(point, config.removeScore);
		collect(delay, info, point, fruit);
		return standartCombinations.comboUtils.createFruitNormalResult(fruit, delay);
	}

	/// <summary>
	/// Counts a piece taken off for the feature's aim, or for the fruits aim of its colour.
	/// </summary>
	protected void collect(int delay, FigureDetonation info, Point point, Fruit fruit)
	{
		if (aim != null)
			core.aims.onAimIsCollected(delay, info, point, aim.taskType);
		else
			core.aims.onAimIsCollected(delay, info, point, standartCombinations.comboUtils.Task_AimFruits, fruit.color);
	}

	/// <summary>
	/// Takes a piece off outside a detonation (its own rule collected it).
	/// </summary>
	protected void removeFruitNow(Point point, int delay)
	{
		Cell cell = algorithm.table.getCell(point);
		Fruit fruit = cell.fruit;
		cell.fruit = null;
		algorithm.taskPlanner.addTask(StateChange.create(DefaultFruitStates.DetonateNormal, point, ComboUtils.EraseTime, delay, fruit.ID, new Default_DetonateInfo()));
		collect(delay, null, point, fruit);
	}
}
