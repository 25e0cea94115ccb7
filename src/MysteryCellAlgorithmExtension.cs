/// <summary>
/// Opening a mystery box shows what the fruit inside is: a plain fruit turns into a striped piece
/// (of a random direction) or a bomb, at random.
/// </summary>
public class MysteryCellAlgorithmExtension : Layers_AlgorithmExtension
{
	public MysteryCellAlgorithmExtension(StandartLayers.Config config) : base(config)
	{
	}

	protected override LayerDetonationResult removeLayer(int delay, FigureDetonation info, Point point, Cell cell, bool isNeighbour, CellDetonationAnimationArguments animationArguments = null)
	{
		LayerDetonationResult result = base.removeLayer(delay, info, point, cell, isNeighbour, animationArguments);
		if (result == null || result.layersLeft > 0 || !Cell.hasFruit(cell) || cell.fruit.type != StandartFruitType.Normal)
			return result;
		Fruit fruit = cell.fruit;
		if (UnityEngine.Random.Range(0, 2) == 0)
		{
			fruit.type = StandartFruitType.Bomb;
		}
		else
		{
			fruit.type = StandartFruitType.Line;
			fruit.lineDirection = UnityEngine.Random.Range(0, 2) == 0 ? StandartFruitLineDirection.Horizontal : StandartFruitLineDirection.Vertical;
		}
		info.addAnimationAction(point, StateChange.create(CoreStates.FruitChanged, point, LayerChangeTime, delay, fruit.ID, fruit));
		core.solver.onFruitCreated(fruit);
		return result;
	}
}
