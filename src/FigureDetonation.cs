using System.Collections.Generic;

/// <summary>
/// Everything one detonation (a figure, a special piece, a combo) does: the points it covers,
/// what it has processed, the animation tasks per cell, the score per cell and the special
/// pieces it leaves behind. Extensions keep their own record on it by extension id.
/// </summary>
public class FigureDetonation
{
	public Figure figure;
	public List<Point> figurePoints;
	public PointPtr figureCenter;
	public Fruit figureCenterFruit;
	public int figureScore;
	public bool waitUntilMovedownDoneBeforeDetonation;

	public readonly Dictionary<Point, List<StateChange>> animationActions = new Dictionary<Point, List<StateChange>>();
	public readonly Dictionary<Point, ScorePoint> scores = new Dictionary<Point, ScorePoint>();
	public readonly Dictionary<Point, Cell> detonatedTopLayersBeforeDetonation = new Dictionary<Point, Cell>();
	public readonly HashSet<Point> processedNeigboors = new HashSet<Point>();
	public readonly IDictionary<Point, int> nearbyDelay = new Dictionary<Point, int>();
	public readonly Dictionary<Point, Fruit> replaceFruitsDuringDetonation = new Dictionary<Point, Fruit>();

	readonly HashSet<Point> processed = new HashSet<Point>();
	readonly Dictionary<Point, int> lockedPoints = new Dictionary<Point, int>();
	readonly Dictionary<int, object> extensionInfo = new Dictionary<int, object>();
	int lastLockId = 0;

	static int lastExtensionId = 0;

	public FigureDetonation(Figure figure)
	{
		this.figure = figure;
		figurePoints = figure.points;
		Point center = figure.getCenter();
		if (center != null)
			figureCenter = new PointPtr(center);
	}

	public static FigureDetonation createFromPoint(Point point)
	{
		return new FigureDetonation(Figure.createFromPoint(point));
	}

	public void addAnimationAction(Point point, StateChange action)
	{
		List<StateChange> list;
		if (!animationActions.TryGetValue(point, out list))
		{
			list = new List<StateChange>();
			animationActions[point] = list;
		}
		list.Add(action);
	}

	public List<StateChange> getAllAnimationTasks()
	{
		List<StateChange> list = new List<StateChange>();
		foreach (List<StateChange> l in animationActions.Values)
			list.AddRange(l);
		return list;
	}

	public void addFigureScore(int score)
	{
		figureScore += score;
	}

	public void addPointScore(Point point, int score, Fruit fruit = null)
	{
		ScorePoint sp;
		if (scores.TryGetValue(point, out sp))
		{
			sp.score += score;
			if (sp.fruit == null)
				sp.fruit = fruit;
		}
		else
		{
			scores[point] = new ScorePoint(score, fruit);
		}
	}

	public bool isProcessed(Point p)
	{
		return processed.Contains(p);
	}

	public void markProcessed(Point p)
	{
		processed.Add(p);
	}

	/// <summary>
	/// Reserves the points not yet reserved for a new expansion and returns its id.
	/// </summary>
	public int lockExpansionPoints(IEnumerable<Point> points)
	{
		lastLockId++;
		foreach (Point p in points)
		{
			if (!lockedPoints.ContainsKey(p))
				lockedPoints[p] = lastLockId;
		}
		return lastLockId;
	}

	public bool isPointLocked(Point p, int lock_id)
	{
		int owner;
		return lockedPoints.TryGetValue(p, out owner) && owner != lock_id;
	}

	/// <summary>
	/// Adds neighbour points to hit after the figure, keeping the earliest delay of each.
	/// </summary>
	public void setNearbyDelay(List<Point> points, int delay)
	{
		foreach (Point p in points)
		{
			int old;
			if (!nearbyDelay.TryGetValue(p, out old) || delay < old)
				nearbyDelay[p] = delay;
		}
	}

	public Fruit getReplacementFruit(Point point)
	{
		Fruit fruit;
		replaceFruitsDuringDetonation.TryGetValue(point, out fruit);
		return fruit;
	}

	public static int getExtensionId()
	{
		return ++lastExtensionId;
	}

	public T getExtensionInfo<T>(int extensionId) where T : new()
	{
		object info;
		if (!extensionInfo.TryGetValue(extensionId, out info))
		{
			info = new T();
			extensionInfo[extensionId] = info;
		}
		return (T)info;
	}
}
