/*
 * Implements the bomb piece's rules on a shared FigureDetonation. placeBombInFigure plants a new
 * bomb as a replacement fruit in a matched figure. bombFruit takes a hit on a bomb cell and passes
 * it to detonateBomb, which queues the bomb's animation and spreads the detonation over the square
 * of board cells around it. comboProcessor catches a swap of two bombs, and detonateBombBomb
 * erases both and blasts a larger square from the target cell. The three public callbacks let
 * other code act at fixed points in these steps.
 */
using System.Collections.Generic;

/// <summary>
/// Rules for the bomb piece: its creation from an L, T or cross of one colour, its square blast
/// (radius 1, so 3x3), and the bomb+bomb swap combo (radius 2).
/// </summary>
public class Default_Bomb
{
	public DetonationCallback beforeBombDetonationCallback;

	public DetonationCallback afterBombDetonationCallback;

	public DetonationCallback beforeErasingOtherInBombBomb;

	private readonly Algorithm algorithm;

	private readonly ComboUtils comboUtils;

	/// <summary>
	/// Duration of the bomb's own animation state, in the same units as the delays.
	/// </summary>
	public const int DetonationTime = 300;

	/// <summary>
	/// Each surrounding cell is hit this long after the bomb, so a bomb at delay 0 hits its
	/// neighbours at 100.
	/// </summary>
	public const int BlastDelay = 100;

	public const int BombBombRadius = 2;

	public Default_Bomb(Algorithm algorithm, ComboUtils comboUtils)
	{
		this.algorithm = algorithm;
		this.comboUtils = comboUtils;
	}

	/// <summary>
	/// A figure of two or more crossing lines, none of five (that makes a super piece), leaves a
	/// bomb where the lines cross.
	/// </summary>
	public void placeBombInFigure(FigureDetonation info)
	{
		Figure figure = info.figure;
		if (figure.lines.Count < 2)
			return;
		foreach (Line line in figure.lines)
		{
			if (line.size() >= 5)
				return;
		}
		if (!comboUtils.isColorSupportedForCombos(info.figureCenterFruit))
			return;
		PointPtr place = null;
		Point center = figure.getCenter();
		Cell centerCell = algorithm.table.getCell(center);
		// The crossing cell is used only if it still holds a plain piece that nothing else in this
		// detonation has claimed. Otherwise a free cell is looked for near the first line and the
		// last swipe.
		if (Cell.hasFruit(centerCell) && centerCell.fruit.type == StandartFruitType.Normal && !info.replaceFruitsDuringDetonation.ContainsKey(center))
			place = new PointPtr(center);
		else
			place = comboUtils.findEmptySpaceForSpecialFruit(figure.lines[0], comboUtils.core.swipe.getLastSwipeInfo(), info);
		if (place == null)
			return;
		Cell cell = algorithm.table.getCell(place);
		info.figureCenter = place;
		info.addPointScore(place, 0 * comboUtils.getIterationCoeficient(), cell.fruit);
		// The bomb takes the colour of the piece it replaces and is put in place through
		// replaceFruitsDuringDetonation.
		Fruit fruit = new Fruit(algorithm.NextID, cell.fruit.color, StandartFruitType.Bomb, 0);
		comboUtils.core.solver.onFruitCreated(fruit);
		info.replaceFruitsDuringDetonation[place] = fruit;
	}

	public FruitDetonationResult bombFruit(int delay, FigureDetonation info, Point point, Cell cell, bool is_neighboor, CellDetonationAnimationArguments animationArguments = null)
	{
		if (is_neighboor)
			return null;
		Fruit fruit = cell.fruit;
		if (fruit.type != StandartFruitType.Bomb)
			return null;
		// A bomb with delayedDetonation 3 survives two hits (3 to 2, then 2 to 1) and goes off on
		// the third.
		if (fruit.delayedDetonation > 1)
		{
			fruit.delayedDetonation--;
			return null;
		}
		cell.fruit = null;
		info.addPointScore(point, comboUtils.getIterationCoeficient(), fruit);
		detonateBomb(delay, info, point, fruit.ID, new Default_DetonateInfo());
		comboUtils.core.aims.onAimIsCollected(delay, info, point, comboUtils.Task_AimFruits, fruit.color);
		return comboUtils.createFruitNormalResult(fruit, delay);
	}

	void detonateBomb(int delay, FigureDetonation info, Point point, int fruitId, Default_DetonateInfo detonateInfo)
	{
		if (beforeBombDetonationCallback != null)
			beforeBombDetonationCallback.Invoke(point, info, delay);
		info.addAnimationAction(point, StateChange.create(DefaultFruitStates.DetonateBomb, point, DetonationTime, delay, fruitId, detonateInfo));
		Dictionary<Point, int> expansion = new Dictionary<Point, int>();
		int radius = detonateInfo.bombRadius;
		for (int dx = -radius; dx <= radius; dx++)
		{
			for (int dy = -radius; dy <= radius; dy++)
			{
				Point p = new Point(point.x + dx, point.y + dy);
				// The centre is left out because it already carries the bomb's own state, and
				// points off the board are skipped. Radius 2 covers the 24 cells of a 5x5 square
				// around the centre.
				if ((dx != 0 || dy != 0) && algorithm.table.getCell(p) != null)
					expansion[p] = delay + BlastDelay;
			}
		}
		comboUtils.core.calculateDetonation.expandDetonation(expansion, info);
		if (afterBombDetonationCallback != null)
			afterBombDetonationCallback.Invoke(point, info, delay);
	}

	void detonateBombBomb(int delay, Point center, Point other)
	{
		FigureDetonation info = FigureDetonation.createFromPoint(center);
		comboUtils.simpleEraseCell(delay, info, center);
		if (beforeErasingOtherInBombBomb != null)
			beforeErasingOtherInBombBomb.Invoke(other, info, delay);
		comboUtils.simpleEraseCell(delay, info, other);
		info.addFigureScore(comboUtils.getIterationCoeficient());
		Default_DetonateInfo detonateInfo = new Default_DetonateInfo();
		detonateInfo.bombRadius = BombBombRadius;
		// Both bombs are erased before this call, so the blast state carries fruit id 0.
		detonateBomb(delay, info, center, 0, detonateInfo);
		comboUtils.core.calculateDetonation.sendToAnimation(info, 0);
	}

	public bool comboProcessor(SwipeInfo info, bool detonate)
	{
		if (info.swipeCell.fruit.type != StandartFruitType.Bomb || info.toCell.fruit.type != StandartFruitType.Bomb)
			return false;
		// When detonate is false, the call only reports whether the swap is a bomb+bomb combo.
		if (detonate)
			detonateBombBomb(0, info.to, info.swipe);
		return true;
	}
}
