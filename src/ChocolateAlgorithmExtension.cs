/*
 * Each move, the start callback clears the eaten flag, every chocolate removal through removeLayer
 * sets it, and the finish callback grow reads it after the move. grow scans the whole board once:
 * maker cells each try to grow, and plain chocolate cells are gathered as candidates for
 * spreading.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Grows chocolate after each move: every chocolate maker (ChocolateMakerFeature) covers one
/// neighbouring fruit with chocolate, and when the move ate no chocolate, one chocolate cell
/// spreads over a neighbouring fruit too.
/// </summary>
public class ChocolateAlgorithmExtension : Layers_AlgorithmExtension
{
	/// <summary>
	/// True once any chocolate layer was removed during the current move; cleared again at the next
	/// move start.
	/// </summary>
	bool eaten;
	int makerLayerId;

	public ChocolateAlgorithmExtension(StandartLayers.Config config) : base(config)
	{
	}

	public override void init()
	{
		base.init();
		LayerInfo maker = findGameLayer(algorithm, ChocolateMakerFeature.FEATURE_NAME);
		// 0 when the maker feature is not in the game, and grow then treats no cell as a maker.
		makerLayerId = maker != null ? maker.layerId : 0;
	}

	protected override LayerDetonationResult removeLayer(int delay, FigureDetonation info, Point point, Cell cell, bool isNeighbour, CellDetonationAnimationArguments animationArguments = null)
	{
		LayerDetonationResult result = base.removeLayer(delay, info, point, cell, isNeighbour, animationArguments);
		if (result != null)
			eaten = true;
		return result;
	}

	public override List<Action<bool>> getDetonationStartCallbacks()
	{
		return new List<Action<bool>>() { delegate(bool userInitiated) { eaten = false; } };
	}

	public override List<Func<bool, bool>> getDetonationFinishCallbacks()
	{
		return new List<Func<bool, bool>>() { grow };
	}

	bool grow(bool moveMade)
	{
		if (!moveMade)
			return false;
		bool grown = false;
		List<Point> chocolate = new List<Point>();
		algorithm.table.forEach(delegate(Cell cell, Point p) {
			// A maker cell grows on its own and is never added to the spreading candidates.
			if (makerLayerId > 0 && cell.getLayerCount(makerLayerId) > 0)
				grown |= growFrom(p);
			else if (cell.getLayerCount(layerInfo.layerId) > 0)
				chocolate.Add(p);
		});
		if (!eaten)
		{
			// Shuffled so the spreading cell is random; the first candidate with a free neighbour
			// grows and returns at once, so at most one chocolate cell spreads per move.
			URandom.shuffleArray(chocolate);
			foreach (Point p in chocolate)
			{
				if (growFrom(p))
					return true;
			}
		}
		// True when any maker grew, which reports a board change to the caller.
		return grown;
	}

	/// <summary>
	/// Covers a random neighbouring plain fruit with chocolate (the fruit goes).
	/// </summary>
	bool growFrom(Point point)
	{
		List<Point> targets = algorithm.table.getCellNeighboursPoints(point).FindAll(delegate(Point p) {
			Cell c = algorithm.table.getCell(p);
			// Only a swappable Normal fruit with no top layer can be covered.
			return Cell.canSwipeCell(c) && c.fruit.type == StandartFruitType.Normal && !c.hasTopLayers;
		});
		if (targets.Count == 0)
			return false;
		Point target = URandom.getArrayRandomElement(targets);
		Cell cell = algorithm.table.getCell(target);
		FigureDetonation info = FigureDetonation.createFromPoint(target);
		info.addAnimationAction(target, StateChange.create(DefaultFruitStates.DetonateNormal, target, ComboUtils.EraseTime, 0, cell.fruit.ID, new Default_DetonateInfo()));
		// The fruit is cleared first so the cell holds only chocolate; its removal is played by
		// the animation queued above.
		cell.fruit = null;
		addLayerSinglePoint(0, info, target, cell, 1, false, false);
		core.calculateDetonation.sendToAnimation(info);
		return true;
	}
}
