using System;
using System.Collections.Generic;

/// <summary>
/// Finds the lost animals after each move: an animal whose cells have no cover left (the cover
/// feature's layer) is taken off the board and counts once for the feature's aim. A big animal is
/// all the joined cells of the layer; a small one is a single cell.
/// </summary>
public class FindUnderAlgorithmExtension : Layers_AlgorithmExtension
{
	readonly bool big;
	int coverLayerId;

	public FindUnderAlgorithmExtension(StandartLayers.Config config, bool big) : base(config)
	{
		this.big = big;
	}

	public override void init()
	{
		base.init();
		LayerInfo cover = findGameLayer(algorithm, big ? FindUnderBigCoverLayerFeature.FEATURE_NAME : FindUnderLayerFeature.FEATURE_NAME);
		coverLayerId = cover != null ? cover.layerId : 0;
	}

	public override List<Func<bool, bool>> getDetonationFinishCallbacks()
	{
		return new List<Func<bool, bool>>() { findUncovered };
	}

	bool findUncovered(bool moveMade)
	{
		HashSet<Point> seen = new HashSet<Point>();
		algorithm.table.forEach(delegate(Cell cell, Point p) {
			if (seen.Contains(p) || cell.getLayerCount(layerInfo.layerId) <= 0)
				return;
			List<Point> animal = big ? getJoinedCells(p) : new List<Point>() { p };
			seen.UnionWith(animal);
			if (!animal.Exists(a => algorithm.table.getCell(a).getLayerCount(coverLayerId) > 0))
				find(animal);
		});
		return false;
	}

	List<Point> getJoinedCells(Point start)
	{
		List<Point> cells = new List<Point>() { start };
		for (int i = 0; i < cells.Count; i++)
		{
			foreach (Point n in algorithm.table.getCellNeighboursPoints(cells[i]))
			{
				if (!cells.Contains(n) && algorithm.table.getCell(n).getLayerCount(layerInfo.layerId) > 0)
					cells.Add(n);
			}
		}
		return cells;
	}

	void find(List<Point> animal)
	{
		FigureDetonation info = FigureDetonation.createFromPoint(animal[0]);
		foreach (Point p in animal)
		{
			algorithm.table.getCell(p).setLayerCount(layerInfo.layerId, 0);
			info.addAnimationAction(p, StateChange.create(CoreStates.LayerRemoved, p, LayerChangeTime, 0, layerInfo.layerId, config.removeTemplate.copy()));
			core.solver.onLayerChanged(layerInfo, -1);
		}
		if (aim != null)
			core.aims.onAimIsCollected(0, info, animal[0], aim.taskType);
		core.calculateDetonation.sendToAnimation(info);
	}
}
