using System;
using System.Collections.Generic;

/// <summary>
/// A basket growing fruits of one colour: its layer count is the hits left before the next fruit;
/// the hit that empties it refills it, and after the move the basket turns a random neighbouring
/// plain fruit into a fruit of its colour.
/// </summary>
public class FruitCreatorAlgorithmExtension : Layers_AlgorithmExtension
{
	public const int HitsToGrow = 3;

	readonly int color;
	readonly List<Point> grown = new List<Point>();

	/// <summary>
	/// The Config of the baskets of one colour (FruitCreator2Feature, FruitCreator5Feature,
	/// FruitCreator6Feature): every third match or blast next to one grows a fruit ("Collect fruits
	/// 3 times near to create new strawberry"). A basket is never broken.
	/// </summary>
	public static StandartLayers.Config getConfig(int color)
	{
		return StandartLayers.createConfig("FruitCreator" + color, "fruitCreator" + color, 720, LayerInfo.top(false, true), algorithmCreator: c => new FruitCreatorAlgorithmExtension(c, color));
	}

	public FruitCreatorAlgorithmExtension(StandartLayers.Config config, int color) : base(config)
	{
		this.color = color;
	}

	public override void init()
	{
		base.init();
		algorithm.table.forEach(delegate(Cell cell, Point p) {
			if (cell.getLayerCount(layerInfo.layerId) > 0)
				cell.setLayerCount(layerInfo.layerId, HitsToGrow);
		});
	}

	protected override LayerDetonationResult removeLayer(int delay, FigureDetonation info, Point point, Cell cell, bool isNeighbour, CellDetonationAnimationArguments animationArguments = null)
	{
		LayerDetonationResult result = base.removeLayer(delay, info, point, cell, isNeighbour, animationArguments);
		if (result != null && result.layersLeft == 0)
		{
			addLayerSinglePoint(delay + LayerChangeTime, info, point, cell, HitsToGrow, false, true);
			grown.Add(point);
		}
		return result;
	}

	public override List<Func<bool, bool>> getDetonationFinishCallbacks()
	{
		return new List<Func<bool, bool>>() { growFruits };
	}

	bool growFruits(bool moveMade)
	{
		bool any = false;
		foreach (Point point in grown)
		{
			List<Point> targets = algorithm.table.getCellNeighboursPoints(point).FindAll(delegate(Point p) {
				Cell c = algorithm.table.getCell(p);
				return Cell.canSwipeCell(c) && c.fruit.type == StandartFruitType.Normal;
			});
			if (targets.Count == 0)
				continue;
			Point target = URandom.getArrayRandomElement(targets);
			Fruit fruit = algorithm.table.getCell(target).fruit;
			fruit.color = color;
			algorithm.taskPlanner.addTask(StateChange.create(CoreStates.FruitChanged, target, LayerChangeTime, algorithm.taskPlanner.endTime, fruit.ID, fruit));
			core.solver.onFruitCreated(fruit);
			any = true;
		}
		grown.Clear();
		return any;
	}
}
