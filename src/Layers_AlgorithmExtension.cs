using System.Collections.Generic;

/// <summary>
/// A layer feature in a game: puts the layer on the cells its level grid names, removes one
/// layer per hit (a neighbour's blast counts only if the layer allows it), adds layers for
/// features that spread, and counts the cleared cells towards the feature's aim.
/// </summary>
public class Layers_AlgorithmExtension : AlgorithmExtension
{
	public const int LayerChangeTime = 180;

	protected readonly StandartLayers.Config config;
	protected readonly LayerInfo layerInfo;

	public AimInfo aim;
	public ShuffleMatch3Core core;
	public StandartCombinations_AlgorithmExtension standartCombinations;

	public Layers_AlgorithmExtension(StandartLayers.Config config)
	{
		this.config = config;
		layerInfo = config.layerInfo;
		aim = config.aimInfo;
	}

	public override void init()
	{
		core = algorithm.getExtension<ShuffleMatch3Core>(ShuffleMatch3Core.ID);
		standartCombinations = algorithm.getExtension<StandartCombinations_AlgorithmExtension>(StandartCombinations_AlgorithmExtension.ID);
		loadLayers();
	}

	void loadLayers()
	{
		int[,] grid = algorithm.level.getLayerGrid(config.levelInfoField);
		if (grid == null)
			return;
		algorithm.table.forEach(delegate(Cell cell, Point p) {
			if (grid[p.x, p.y] > 0)
				cell.setLayerCount(layerInfo.layerId, grid[p.x, p.y]);
		});
	}

	/// <summary>
	/// The layer of another feature in the same game (by feature name), or null when the level
	/// does not use that feature.
	/// </summary>
	public static LayerInfo findGameLayer(Algorithm algorithm, string featureName)
	{
		foreach (AlgorithmExtension ext in algorithm.extensions)
		{
			Layers_AlgorithmExtension layers = ext as Layers_AlgorithmExtension;
			if (layers != null && layers.layerInfo.name == featureName)
				return layers.layerInfo;
		}
		return null;
	}

	/// <summary>
	/// A layer that holds the fruit under it in place (a grate) gets a random fruit under it on
	/// an empty cell, since the start fill leaves cells that block movement empty.
	/// </summary>
	public override void onGameStart()
	{
		if (!layerInfo.allowFruitBelow || !layerInfo.blockMovement)
			return;
		algorithm.table.forEach(delegate(Cell cell, Point p) {
			if (cell.showable && cell.fruit == null && cell.getLayerCount(layerInfo.layerId) > 0)
				cell.fruit = core.fruitSpawn.createRandomFruit();
		});
	}

	public override List<LayerDetonationCalculator> getTopLayersCalculator()
	{
		if (config.noDetonation || !layerInfo.isTopLayer)
			return null;
		return new List<LayerDetonationCalculator>() { removeLayer };
	}

	public override List<LayerDetonationCalculator> getBottomLayersCalculator()
	{
		if (config.noDetonation || !layerInfo.isBottomLayer)
			return null;
		return new List<LayerDetonationCalculator>() { removeLayer };
	}

	/// <summary>
	/// Removes one layer from the cell. A top layer takes the whole hit (the other calculators do
	/// not run); a bottom layer lets the others run as well.
	/// </summary>
	protected virtual LayerDetonationResult removeLayer(int delay, FigureDetonation info, Point point, Cell cell, bool isNeighbour, CellDetonationAnimationArguments animationArguments = null)
	{
		int count = cell.getLayerCount(layerInfo.layerId);
		if (count <= 0)
			return null;
		if (isNeighbour && !layerInfo.allowNeigboorDetonation)
			return null;
		count--;
		cell.setLayerCount(layerInfo.layerId, count);
		Layers_DetonationInfo detonationInfo = config.removeTemplate.copy();
		detonationInfo.layersLeft = count;
		info.addAnimationAction(point, StateChange.create(CoreStates.LayerRemoved, point, LayerChangeTime, delay, layerInfo.layerId, detonationInfo));
		if (config.removeScore != 0)
			info.addPointScore(point, config.removeScore);
		core.solver.onLayerChanged(layerInfo, -1);
		if (count == 0 && aim != null)
			core.aims.onAimIsCollected(delay, info, point, aim.taskType);

		LayerDetonationResult result = new LayerDetonationResult();
		result.allowPropagation = !layerInfo.isTopLayer;
		result.layerId = layerInfo.layerId;
		result.layersLeft = count;
		return result;
	}

	/// <summary>
	/// Puts count layers more on a cell, with the animation the flags ask for.
	/// </summary>
	public void addLayerSinglePoint(int delay, FigureDetonation info, Point point, Cell cell, int count, bool showDetonationEffect, bool showNewImmediate)
	{
		int layers = cell.getLayerCount(layerInfo.layerId) + count;
		cell.setLayerCount(layerInfo.layerId, layers);
		Layers_DetonationInfo detonationInfo = config.addTemplate.copy();
		detonationInfo.showDetonationEffect = showDetonationEffect;
		detonationInfo.showNewImmediate = showNewImmediate;
		detonationInfo.layersLeft = layers;
		if (info != null)
			info.addAnimationAction(point, StateChange.create(CoreStates.LayerAdded, point, LayerChangeTime, delay, layerInfo.layerId, detonationInfo));
		core.solver.onLayerChanged(layerInfo, count);
	}
}
