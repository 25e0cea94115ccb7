/*
 * Creates and detonates line fruits, which clear cells along a row, a column or both.
 * placeLineInFigure schedules a new line fruit for a four-cell match. When such a fruit is hit,
 * lineFruit clears it and createLineEffect queues its animation, gathers per-cell delays through
 * propagateLine and hands them to expandDetonation, so cells along the line go off in sequence.
 * Line-with-line and line-with-bomb swipe combos, and the line booster, build their own
 * FigureDetonation, schedule splashes and send it to animation at once.
 */
using System.Collections.Generic;
using UnityEngine;

public class Default_Lines
{
	public DetonationCallback beforeLineDetonationCallback;

	public DetonationCallback afterLineDetonationCallback;

	public DetonationCallback beforeErasingOtherInLineLine;

	public DetonationCallback beforeErasingOtherInLineBomb;

	private readonly Algorithm algorithm;

	private readonly ComboUtils comboUtils;

	private const int CreateLineScore = 0;

	private const int DetonateLineScore = 1;

	private const int DetonationTime = 180;

	public Default_Lines(Algorithm algorithm, ComboUtils comboUtils)
	{
		this.algorithm = algorithm;
		this.comboUtils = comboUtils;
	}

	public void placeLineInFigure(FigureDetonation info)
	{
		Figure figure = info.figure;
		// Only a figure made of one straight line qualifies; crossed or L-shaped figures get no
		// line fruit here.
		if (figure.lines.Count != 1)
		{
			return;
		}
		Line line = figure.lines[0];
		// Exactly four cells; Default_SuperFruit.placeSuperInFigure looks for lines of five or
		// more.
		if (line.size() != 4)
		{
			return;
		}
		if (!comboUtils.isColorSupportedForCombos(info.figureCenterFruit))
		{
			return;
		}
		SwipeInfo lastSwipeInfo = comboUtils.core.swipe.getLastSwipeInfo();
		PointPtr pointPtr = comboUtils.findEmptySpaceForSpecialFruit(line, lastSwipeInfo, info);
		if (pointPtr != null)
		{
			Cell cell = algorithm.table.getCell(pointPtr);
			// A match whose ends share an x lies in one column, so its fruit blasts horizontally:
			// a match from (3,1) to (3,4) gives Horizontal, while one from (1,3) to (4,3) keeps
			// Vertical.
			int lineDirection = StandartFruitLineDirection.Vertical;
			if (line.begin.x == line.end.x)
			{
				lineDirection = StandartFruitLineDirection.Horizontal;
			}
			info.figureCenter = pointPtr;
			// The factor is zero, so no score is added, but the point and the fruit now in it are
			// still recorded.
			info.addPointScore(pointPtr, 0 * comboUtils.getIterationCoeficient(), cell.fruit);
			Fruit fruit = new Fruit(algorithm.NextID, cell.fruit.color, StandartFruitType.Line, lineDirection);
			comboUtils.core.solver.onFruitCreated(fruit);
			// The new fruit keeps the colour of the fruit now in the cell and is queued rather
			// than written to the cell; Default_NormalFruit.normalFruit places whatever
			// info.getReplacementFruit returns for a point when it clears that point.
			info.replaceFruitsDuringDetonation[pointPtr] = fruit;
		}
	}

	/// <summary>
	/// mode maps an offset along one axis onto the board, so boardSize.x is the board length on
	/// that axis. Each step j from 1 to that length minus one marks the cells j behind and j ahead
	/// of point with delay + j * linePropagationTime, skipping positions getCell returns null for;
	/// going the full length reaches the whole row or column from any start. With delay 0 and 60
	/// per step, cells two away get 120.
	/// </summary>
	private void propagateLine(Point.Modifier mode, int delay, Point point, FigureDetonation info, Dictionary<Point, int> expansion, int linePropagationTime)
	{
		Table table = algorithm.table;
		Point boardSize = mode(new Point(table.width, table.height));
		for (int i = boardSize.x, j = 1; j < i; j++)
		{
			Point p = mode(new Point(j, 0));
			Point behind = new Point(point.x - p.x, point.y - p.y);
			Point ahead = new Point(point.x + p.x, point.y + p.y);
			if (table.getCell(behind) != null)
			{
				expansion[behind] = delay + j * linePropagationTime;
			}
			if (table.getCell(ahead) != null)
			{
				expansion[ahead] = delay + j * linePropagationTime;
			}
		}
	}

	private void createLineEffect(int delay, FigureDetonation info, Point point, int textureId, LineDetonationInfo lineInfo)
	{
		if (beforeLineDetonationCallback != null)
		{
			beforeLineDetonationCallback.Invoke(point, info, delay);
		}
		StateChange action = StateChange.create(DefaultFruitStates.DetonateLine, point, 180, delay, textureId, lineInfo);
		info.addAnimationAction(point, action);
		// One dictionary collects both directions, so Both yields a single cross-shaped expansion.
		Dictionary<Point, int> dictionary = new Dictionary<Point, int>();
		if (lineInfo.lineDirection == StandartFruitLineDirection.Horizontal || lineInfo.lineDirection == StandartFruitLineDirection.Both)
		{
			propagateLine(Point.Horizontal, delay, point, info, dictionary, lineInfo.linePropagationTime);
		}
		if (lineInfo.lineDirection == StandartFruitLineDirection.Vertical || lineInfo.lineDirection == StandartFruitLineDirection.Both)
		{
			propagateLine(Point.Vertical, delay, point, info, dictionary, lineInfo.linePropagationTime);
		}
		comboUtils.core.calculateDetonation.expandDetonation(dictionary, info);
		if (afterLineDetonationCallback != null)
		{
			afterLineDetonationCallback.Invoke(point, info, delay);
		}
	}

	public FruitDetonationResult lineFruit(int delay, FigureDetonation info, Point point, Cell cell, bool is_neighboor, CellDetonationAnimationArguments animationArguments = null)
	{
		// A line fruit reacts only when it is in the figure itself, not when it merely neighbours
		// it.
		if (is_neighboor)
		{
			return null;
		}
		Fruit fruit = cell.fruit;
		if (fruit.type == StandartFruitType.Line)
		{
			// A fruit given a countdown, as by the super-fruit replacements, only decrements it
			// per hit and detonates once it is 1 or less.
			if (fruit.delayedDetonation > 1)
			{
				fruit.delayedDetonation--;
				return null;
			}
			// Cleared before the effect is built, so the cell no longer holds the line fruit while
			// the expansion is worked out.
			cell.fruit = null;
			int iterationCoeficient = comboUtils.getIterationCoeficient();
			info.addPointScore(point, iterationCoeficient, fruit);
			LineDetonationInfo lineDetonationInfo = new LineDetonationInfo();
			lineDetonationInfo.lineDirection = fruit.lineDirection;
			createLineEffect(delay, info, point, fruit.ID, lineDetonationInfo);
			comboUtils.core.aims.onAimIsCollected(delay, info, point, comboUtils.Task_AimFruits, fruit.color);
			return comboUtils.createFruitNormalResult(fruit, delay);
		}
		return null;
	}

	/// <summary>
	/// Line swiped into line: both cells are erased and scored once, then a Both-direction cross
	/// spreads from center, the swipe's target cell.
	/// </summary>
	private void detonateLineLine(int delay, Point center, Point other)
	{
		FigureDetonation figureDetonation = FigureDetonation.createFromPoint(center);
		comboUtils.simpleEraseCell(delay, figureDetonation, center);
		if (beforeErasingOtherInLineLine != null)
		{
			beforeErasingOtherInLineLine.Invoke(other, figureDetonation, delay);
		}
		comboUtils.simpleEraseCell(delay, figureDetonation, other);
		figureDetonation.addFigureScore(comboUtils.getIterationCoeficient());
		LineDetonationInfo lineInfo = new LineDetonationInfo
		{
			lineDirection = StandartFruitLineDirection.Both
		};
		addLineSplashIfCan(delay, figureDetonation, center, lineInfo);
		comboUtils.core.calculateDetonation.sendToAnimation(figureDetonation, 0);
	}

	/// <summary>
	/// Skips the splash when getCell returns null for center, as for a side point of the line-bomb
	/// combo beside the board edge.
	/// </summary>
	private void addLineSplashIfCan(int delay, FigureDetonation info, Point center, LineDetonationInfo lineInfo)
	{
		if (algorithm.table.getCell(center) != null)
		{
			createLineEffect(delay, info, center, 0, lineInfo);
		}
	}

	/// <summary>
	/// Line swiped into bomb: a three-wide cross. Relative to delay, the center column fires at 0
	/// with the center flag, the neighbouring columns at 150, the center row at 700 and the rows
	/// above and below at 745, each spreading 60 ms per cell.
	/// </summary>
	private void detonateLineBomb(int delay, Point center, Point other)
	{
		FigureDetonation figureDetonation = FigureDetonation.createFromPoint(center);
		comboUtils.simpleEraseCell(delay, figureDetonation, center);
		if (beforeErasingOtherInLineBomb != null)
		{
			beforeErasingOtherInLineBomb.Invoke(other, figureDetonation, delay);
		}
		comboUtils.simpleEraseCell(delay, figureDetonation, other);
		figureDetonation.addFigureScore(comboUtils.getIterationCoeficient());
		int x = center.x;
		int y = center.y;
		LineDetonationInfo lineInfo = new LineDetonationInfo
		{
			lineDirection = StandartFruitLineDirection.Vertical,
			shouldPlayLineBombBlink = true,
			linePropagationTime = 60
		};
		LineDetonationInfo lineInfo2 = new LineDetonationInfo
		{
			lineDirection = StandartFruitLineDirection.Vertical,
			shouldPlayLineBombBlink = true,
			shouldPlayLineBombCenter = true,
			linePropagationTime = 60
		};
		addLineSplashIfCan(delay, figureDetonation, center, lineInfo2);
		addLineSplashIfCan(delay + 150, figureDetonation, new Point(x - 1, y), lineInfo);
		addLineSplashIfCan(delay + 150, figureDetonation, new Point(x + 1, y), lineInfo);
		LineDetonationInfo lineInfo3 = new LineDetonationInfo
		{
			lineDirection = StandartFruitLineDirection.Horizontal,
			shouldPlayLineBombBlink = true,
			linePropagationTime = 60
		};
		addLineSplashIfCan(delay + 700, figureDetonation, center, lineInfo3);
		addLineSplashIfCan(delay + 745, figureDetonation, new Point(x, y - 1), lineInfo3);
		addLineSplashIfCan(delay + 745, figureDetonation, new Point(x, y + 1), lineInfo3);
		comboUtils.core.calculateDetonation.sendToAnimation(figureDetonation, 0);
	}

	/// <summary>
	/// The booster point is processed into the figure first, then a cross splash runs from it, all
	/// at delay 0.
	/// </summary>
	public void applyLineBooster(Point p)
	{
		FigureDetonation figureDetonation = FigureDetonation.createFromPoint(p);
		comboUtils.core.calculateDetonation.processFigurePoint(figureDetonation, p, 0, 0);
		LineDetonationInfo lineInfo = new LineDetonationInfo
		{
			lineDirection = StandartFruitLineDirection.Both
		};
		addLineSplashIfCan(0, figureDetonation, p, lineInfo);
		comboUtils.core.calculateDetonation.sendToAnimation(figureDetonation, 0);
	}

	/// <summary>
	/// Returns true when a line meets another line or a bomb; with detonate false the pair is only
	/// tested. fruit is the line's partner, and every other partner gives false.
	/// </summary>
	public bool comboProcessor(SwipeInfo info, bool detonate)
	{
		int type = info.swipeCell.fruit.type;
		int type2 = info.toCell.fruit.type;
		if (type == StandartFruitType.Line || type2 == StandartFruitType.Line)
		{
			Fruit fruit = null;
			if (type == StandartFruitType.Line)
			{
				fruit = info.toCell.fruit;
			}
			else
			{
				fruit = info.swipeCell.fruit;
			}
			if (fruit.type == StandartFruitType.Line)
			{
				if (detonate)
				{
					detonateLineLine(0, info.to, info.swipe);
				}
				return true;
			}
			if (fruit.type == StandartFruitType.Bomb)
			{
				if (detonate)
				{
					detonateLineBomb(0, info.to, info.swipe);
				}
				return true;
			}
		}
		return false;
	}
}
