/*
 * Makes and detonates the super fruit, which strikes every fruit of one colour, or the whole
 * board, with rays swept around it. placeSuperInFigure schedules a green super fruit for a match
 * with a line of five or more. superFruit fires it at the most common colour, and comboProcessor
 * handles swipes with another super, a line, a bomb or a coloured fruit. Each path runs through
 * detonateMagicFruits, which clears the center, times targets by angle, sizes rays by distance,
 * queues ray animations, then expands the detonation or swaps targets for delayed special fruits.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SuperFruitDetonationAnimationArguments
{
	public Point superFruitPoint;

	public int duration;

	public int startTime;

	public Dictionary<Point, float> pointRayScales;
}

public class Default_SuperFruit
{
	/// <summary>
	/// Invoked for each target point before replaceAndDetonateSuperPoints changes its fruit.
	/// </summary>
	public delegate void BeforeReplacePointCallback(Point point, int delay, Point detonationCenter, FigureDetonation info);

	/// <summary>
	/// Builds the special fruit a target becomes, given its countdown.
	/// </summary>
	private delegate Fruit FruitReplacement(int detonation_delay);

	private readonly Algorithm algorithm;

	private readonly ComboUtils comboUtils;

	public DetonationCallback beforeSuperFruitDetonationCallback;

	public DetonationCallback afterSuperFruitDetonationCallback;

	private const int CreateSuperScore = 0;

	private const int DetonateSuperScore = 1;

	public const int SuperDetonate = 800;

	public const int SuperStartOther = 0;

	public const int SuperDefaultRayDetonationTime = 700;

	public const int SuperDetonateOtherPulseTime = 800;

	public const int SuperDetonateOtherStartTime = 625;

	public const int SuperDetonateOtherEndTime = 375;

	public const int SuperPropagationTime = 25;

	public const int MinDelayBetweenSuperFruitRays = 20;

	public const int SuperReplaceTime = 100;

	public BeforeReplacePointCallback beforeReplacingPoint;

	public Default_SuperFruit(Algorithm algorithm, ComboUtils comboUtils)
	{
		this.algorithm = algorithm;
		this.comboUtils = comboUtils;
	}

	private Line findLineForSuper(Figure figure)
	{
		foreach (Line line in figure.lines)
		{
			if (line.size() >= 5)
			{
				return line;
			}
		}
		return null;
	}

	public FruitDetonationResult superFruit(int delay, FigureDetonation info, Point point, Cell cell, bool is_neighboor, CellDetonationAnimationArguments animationArguments = null)
	{
		if (is_neighboor)
		{
			return null;
		}
		Fruit fruit = cell.fruit;
		if (fruit.type == StandartFruitType.Super)
		{
			// Counts down like a line fruit; replaceAndDetonateSuperPoints sets these countdowns.
			if (fruit.delayedDetonation > 1)
			{
				fruit.delayedDetonation--;
				return null;
			}
			// autostart false keeps the shared info from being sent to animation here.
			detonateMagicFruitWithMaxColor(delay, point, info, false);
			return comboUtils.createFruitNormalResult(fruit, delay);
		}
		return null;
	}

	public void placeSuperInFigure(FigureDetonation info)
	{
		Line line = findLineForSuper(info.figure);
		if (line != null)
		{
			SwipeInfo lastSwipeInfo = comboUtils.core.swipe.getLastSwipeInfo();
			PointPtr pointPtr = comboUtils.findEmptySpaceForSpecialFruit(line, lastSwipeInfo, info);
			if (pointPtr != null)
			{
				Cell cell = algorithm.table.getCell(pointPtr);
				info.figureCenter = pointPtr;
				info.addPointScore(pointPtr, 0 * comboUtils.getIterationCoeficient(), cell.fruit);
				// The fruit is green whatever colour was matched and, like the line fruit, is
				// queued in replaceFruitsDuringDetonation for the normal-fruit handler to place.
				Fruit fruit = new Fruit(algorithm.NextID, StandartFruitColor.Green, StandartFruitType.Super, 0);
				comboUtils.core.solver.onFruitCreated(fruit);
				info.replaceFruitsDuringDetonation[pointPtr] = fruit;
			}
		}
	}

	private Fruit replaceWithBomb(Fruit f_color, int detonation_delay)
	{
		return new Fruit(algorithm.NextID, f_color.color, StandartFruitType.Bomb, 0)
		{
			delayedDetonation = detonation_delay
		};
	}

	/// <summary>
	/// The closure keeps the partner fruit, so every replacement takes its colour.
	/// </summary>
	private FruitReplacement getBombReplacement(Fruit f_color)
	{
		FruitReplacement replacement = delegate(int detonation_delay)
		{
			return replaceWithBomb(f_color, detonation_delay);
		};
		return replacement;
	}

	private Fruit replaceWithLine(Fruit f_color, int detonation_delay)
	{
		int lineDirection = StandartFruitLineDirection.Horizontal;
		// Range(0, 2) on ints returns 0 or 1, so both directions are equally likely.
		if (UnityEngine.Random.Range(0, 2) == 1)
		{
			lineDirection = StandartFruitLineDirection.Vertical;
		}
		return new Fruit(algorithm.NextID, f_color.color, StandartFruitType.Line, lineDirection)
		{
			delayedDetonation = detonation_delay
		};
	}

	private FruitReplacement getLineReplacement(Fruit f_color)
	{
		FruitReplacement replacement = delegate(int detonation_delay)
		{
			return replaceWithLine(f_color, detonation_delay);
		};
		return replacement;
	}

	public bool comboProcessor(SwipeInfo info, bool detonate)
	{
		int type = info.swipeCell.fruit.type;
		int type2 = info.toCell.fruit.type;
		if (type == StandartFruitType.Super || type2 == StandartFruitType.Super)
		{
			Point point;
			Fruit fruit = null;
			Point partnerPoint;
			// point ends up as a super fruit's cell, partnerPoint as the other cell, and fruit as
			// the partner.
			if (type == StandartFruitType.Super)
			{
				point = info.swipe;
				partnerPoint = info.to;
				fruit = info.toCell.fruit;
			}
			else
			{
				point = info.to;
				partnerPoint = info.swipe;
				fruit = info.swipeCell.fruit;
			}
			if (fruit.type == StandartFruitType.Super)
			{
				if (detonate)
				{
					// Super with super: the partner is erased and every other board point is
					// targeted.
					detonateMagicAll(0, point, partnerPoint);
				}
				return true;
			}
			if (fruit.type == StandartFruitType.Line)
			{
				if (detonate)
				{
					// Super with line: each fruit of the line's colour becomes a line fruit that
					// fires after a countdown.
					detonateMagicFruitWithDefinedColor(0, point, fruit.color, getLineReplacement(fruit));
				}
				return true;
			}
			if (fruit.type == StandartFruitType.Bomb)
			{
				if (detonate)
				{
					// Super with bomb: the same, with bomb fruits.
					detonateMagicFruitWithDefinedColor(0, point, fruit.color, getBombReplacement(fruit));
				}
				return true;
			}
			if (Fruit.hasColor(fruit))
			{
				if (detonate)
				{
					// Super with any other coloured fruit: each fruit of that colour is destroyed
					// outright.
					detonateMagicFruitWithDefinedColor(0, point, fruit.color);
				}
				return true;
			}
		}
		return false;
	}

	private void detonateMagicFruitWithDefinedColor(int delay, Point point, int color, FruitReplacement replacements = null)
	{
		Dictionary<int, List<Point>> dictionary = groupFruitsByColor();
		// The key only exists once a fruit was grouped, so an absent colour yields no targets.
		List<Point> points;
		if (!dictionary.TryGetValue(color, out points))
		{
			points = new List<Point>();
		}
		detonateMagicFruits(delay, point, points, null, replacements, true, false);
	}

	private Dictionary<int, List<Point>> groupFruitsByColor()
	{
		Dictionary<int, List<Point>> each_color_elements = new Dictionary<int, List<Point>>();
		algorithm.table.forEach(delegate(Cell curr_cell, Point point)
		{
			int cellColor = Cell.getCellColor(curr_cell);
			// Negative colours are skipped, as are fruits already counting down, so fruits set by
			// an earlier super combo are not targeted again.
			if (cellColor >= 0 && curr_cell.fruit.delayedDetonation == 0)
			{
				if (!each_color_elements.ContainsKey(cellColor))
				{
					each_color_elements[cellColor] = new List<Point>();
				}
				each_color_elements[cellColor].Add(point);
			}
		});
		return each_color_elements;
	}

	private void detonateMagicAll(int delay, Point main, Point second)
	{
		// The partner cell is handled first: animated as a normal fruit, emptied, then processed
		// at delay.
		FigureDetonation figureDetonation = FigureDetonation.createFromPoint(second);
		Cell secondCell = algorithm.table.getCell(second);
		comboUtils.normalFruit.removePointAsNormalFruit(delay, figureDetonation, second, secondCell.fruit);
		secondCell.fruit = null;
		comboUtils.core.calculateDetonation.processFigurePoint(figureDetonation, second, delay, 0);
		List<Point> points = new List<Point>();
		algorithm.table.forEach(delegate(Cell cell, Point p)
		{
			// Every point forEach visits except the super's own becomes a target, empty or not.
			if (!p.Equals(main))
			{
				points.Add(p);
			}
		});
		detonateMagicFruits(delay, main, points, figureDetonation, null, true, true);
	}

	/// <summary>
	/// Start times sweep around the center: delay plus 2.5 ms per degree of the angle from
	/// getAngleBetweenPoints, after which each value is lowered by the smallest angle, rounded.
	/// With delay 0 and angles 40 and 100 this gives 100 and 250, then 60 and 210.
	/// </summary>
	private Dictionary<Point, int> getSuperDetonationDelay(int delay, Point superPoint, List<Point> points)
	{
		Dictionary<Point, int> dictionary = new Dictionary<Point, int>();
		float minAngle = 360f;
		foreach (Point point in points)
		{
			float angleBetweenPoints = algorithm.table.getAngleBetweenPoints(superPoint, point);
			minAngle = Math.Min(angleBetweenPoints, minAngle);
			dictionary[point] = delay + Mathf.RoundToInt(angleBetweenPoints / 10f * 25f);
		}
		foreach (Point point in points)
		{
			dictionary[point] -= Mathf.RoundToInt(minAngle);
		}
		return dictionary;
	}

	/// <summary>
	/// The ray scale is distance over 4.7, so a target 4.7 units away gets 1 and a 700 ms ray, and
	/// one 2.35 away gets 0.5 and 350 ms.
	/// </summary>
	private Dictionary<Point, float> getSuperRayScales(Point superPoint, List<Point> points)
	{
		Dictionary<Point, float> dictionary = new Dictionary<Point, float>();
		foreach (Point point in points)
		{
			float distance = Vector2.Distance(superPoint, point);
			dictionary[point] = distance / 4.7f;
		}
		return dictionary;
	}

	private void detonateSuperPoints(Dictionary<Point, int> delays, FigureDetonation info, CellDetonationAnimationArguments animationArguments = null)
	{
		comboUtils.core.calculateDetonation.expandDetonation(delays, info, animationArguments);
	}

	private void replaceAndDetonateSuperPoints(int delay, Dictionary<Point, int> delays, List<Point> points, FigureDetonation info, FruitReplacement replacements, Point detonationCenter, CellDetonationAnimationArguments animationArguments = null)
	{
		for (int i = 0; i < points.Count; i++)
		{
			Point point = points[i];
			Cell cell = algorithm.table.getCell(point);
			Fruit fruit = cell.fruit;
			if (beforeReplacingPoint != null)
			{
				beforeReplacingPoint.Invoke(point, delay, detonationCenter, info);
			}
			Fruit replacement = null;
			// The countdown is table width minus the row plus one: width 8 and y 2 give 7, so
			// lower y values wait longer.
			int detonation_delay = algorithm.table.width - point.y + 1;
			// Normal fruits are swapped for the new special fruit; special fruits stay but get a
			// countdown unless one is already running.
			if (cell.fruit.type == StandartFruitType.Normal)
			{
				replacement = replacements(detonation_delay);
				cell.fruit = replacement;
			}
			else if (cell.fruit.delayedDetonation == 0)
			{
				cell.fruit.delayedDetonation = detonation_delay;
			}
			// The animation uses the ID of the fruit held before the swap, captured in fruit
			// above.
			StateChange action = StateChange.create(DefaultFruitStates.DetonateSuperReplace, point, 100, delay + delays[point], fruit.ID, new Default_DetonateInfo
			{
				animationArguments = animationArguments,
				replacementFruit = replacement
			});
			info.addAnimationAction(point, action);
		}
	}

	private void detonateMagicFruits(int delay, Point center, List<Point> points, FigureDetonation info, FruitReplacement replacements = null, bool autostart = true, bool isDetonateAllFruits = false)
	{
		if (info == null)
		{
			info = FigureDetonation.createFromPoint(center);
		}
		if (beforeSuperFruitDetonationCallback != null)
		{
			beforeSuperFruitDetonationCallback.Invoke(center, info, delay);
		}
		Cell cell = algorithm.table.getCell(center);
		Fruit fruit = cell.fruit;
		// The super fruit is taken out of its cell before its point is processed; fruit keeps its
		// ID for the center animation.
		cell.fruit = null;
		comboUtils.core.calculateDetonation.processFigurePoint(info, center, delay, 0);
		Dictionary<Point, int> superDetonationDelay = getSuperDetonationDelay(delay, center, points);
		Dictionary<Point, float> superRayScales = getSuperRayScales(center, points);
		int latestRayStart = 0;
		int latestRayDuration = 700;
		// Takes the target with the largest start offset, the first one on ties, and uses that
		// ray's duration; with no start above 0, 700 ms stays.
		foreach (KeyValuePair<Point, int> item in superDetonationDelay)
		{
			int rayStart = item.Value - delay;
			if (rayStart > latestRayStart)
			{
				latestRayStart = rayStart;
				latestRayDuration = Mathf.RoundToInt(700f * superRayScales[item.Key]);
			}
		}
		// The center animation lasts until that last ray ends plus 800 ms, and 1800 ms more when
		// targets are destroyed rather than replaced: last start 210 and scale 1 give 210 + 700 +
		// 800 = 1710, or 3510 without replacements.
		int centerDuration = latestRayStart + latestRayDuration + 800;
		if (replacements == null)
		{
			centerDuration += 1800;
		}
		StateChange action = StateChange.create(DefaultFruitStates.DetonateSuperCenter, center, centerDuration, delay, fruit.ID);
		info.addAnimationAction(center, action);
		int iterationCoeficient = comboUtils.getIterationCoeficient();
		info.addPointScore(center, iterationCoeficient);
		// Shared by every target animation, these carry the center, its animation timing and all
		// ray scales; removePointAsNormalFruit switches to 375 ms when it receives them.
		CellDetonationAnimationArguments cellDetonationAnimationArguments = new CellDetonationAnimationArguments
		{
			isCustomAnimation = true,
			argument = new SuperFruitDetonationAnimationArguments
			{
				superFruitPoint = center,
				duration = action.duration,
				startTime = action.startTime,
				pointRayScales = superRayScales
			}
		};
		Dictionary<Point, int> delays = addSuperRayAnimationTasks(delay, superDetonationDelay, superRayScales, points, info, replacements, cellDetonationAnimationArguments, isDetonateAllFruits);
		// With replacements, targets are only swapped and given countdowns; otherwise they are
		// detonated through expandDetonation at the times returned above.
		if (replacements != null)
		{
			replaceAndDetonateSuperPoints(delay, delays, points, info, replacements, center, cellDetonationAnimationArguments);
		}
		else
		{
			detonateSuperPoints(delays, info, cellDetonationAnimationArguments);
		}
		if (autostart)
		{
			comboUtils.core.calculateDetonation.sendToAnimation(info, 0);
		}
		if (afterSuperFruitDetonationCallback != null)
		{
			afterSuperFruitDetonationCallback.Invoke(center, info, delay);
		}
	}

	/// <summary>
	/// Returns the time each target detonates. A ray is queued only if no earlier point in the list
	/// starts within 20 ms, so nearly aligned targets share one; it lasts 700 ms times the point's
	/// scale and pushes the time back by that much. A plain colour detonation then adds a 625 ms
	/// radiance and an 800 ms pulse: start 60 and scale 1 give 760, 1385, then 2185. Empty cells
	/// keep their sweep time.
	/// </summary>
	private Dictionary<Point, int> addSuperRayAnimationTasks(int delay, Dictionary<Point, int> delays, Dictionary<Point, float> pointRayScales, List<Point> points, FigureDetonation info, FruitReplacement replacements, CellDetonationAnimationArguments animationArguments = null, bool isDetonateAllFruits = false)
	{
		Dictionary<Point, int> dictionary = new Dictionary<Point, int>();
		for (int i = 0; i < points.Count; i++)
		{
			Point point = points[i];
			Cell cell = algorithm.table.getCell(point);
			int pointDelay = delays[point];
			if (cell.fruit != null)
			{
				bool nearEarlierRay = false;
				for (int j = 0; j < i; j++)
				{
					if (Math.Abs(delays[points[j]] - delays[point]) < 20)
					{
						nearEarlierRay = true;
					}
				}
				if (!nearEarlierRay)
				{
					int rayDuration = Mathf.RoundToInt(700f * pointRayScales[point]);
					StateChange action = StateChange.create(DefaultFruitStates.DetonateFromSuperRay, point, rayDuration, pointDelay, cell.fruit.ID, new Default_DetonateInfo
					{
						animationArguments = animationArguments
					});
					info.addAnimationAction(point, action);
					pointDelay += action.duration;
				}
				if (replacements == null && !isDetonateAllFruits)
				{
					StateChange radiance = StateChange.create(DefaultFruitStates.DetonateFromSuperRadiance, point, 625, pointDelay, cell.fruit.ID, new Default_DetonateInfo
					{
						animationArguments = animationArguments
					});
					info.addAnimationAction(point, radiance);
					pointDelay += radiance.duration;
					StateChange pulse = StateChange.create(DefaultFruitStates.DetonateFromSuperPulse, point, 800, pointDelay, cell.fruit.ID, new Default_DetonateInfo
					{
						animationArguments = animationArguments
					});
					info.addAnimationAction(point, pulse);
					pointDelay += pulse.duration;
				}
			}
			dictionary.Add(point, pointDelay);
		}
		return dictionary;
	}

	private void detonateMagicFruitWithMaxColor(int delay, Point point, FigureDetonation info, bool autostart = true)
	{
		List<Point> points = findMaxFruitsOnTable();
		detonateMagicFruits(delay, point, points, info, null, autostart, false);
	}

	/// <summary>
	/// Ties go to the colour enumerated later, since &gt;= lets an equal count replace the current
	/// choice; a board with no eligible fruit yields no targets.
	/// </summary>
	private List<Point> findMaxFruitsOnTable()
	{
		Dictionary<int, List<Point>> dictionary = groupFruitsByColor();
		List<int> colors = new List<int>(dictionary.Keys);
		if (colors.Count == 0)
		{
			return new List<Point>();
		}
		int maxColor = colors[0];
		int count = dictionary[maxColor].Count;
		foreach (int item in colors)
		{
			List<Point> colorPoints = dictionary[item];
			if (colorPoints.Count >= count)
			{
				count = colorPoints.Count;
				maxColor = item;
			}
		}
		return dictionary[maxColor];
	}
}
