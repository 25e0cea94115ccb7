using System.Collections.Generic;

/// <summary>
/// Gravity: fruits fall straight down (towards row 0), or through a portal (above), into empty
/// cells, passing over holes in the board (cells that are not showable) but not through cells that
/// block movement; an empty cell with nothing that can fall into it from above gets a new fruit
/// from the top of its column.
/// </summary>
public class Core_FallDown
{
	public const int FallCellTime = 80;

	ShuffleMatch3Core core;

	/// <summary>
	/// When the last fruit landing on a point arrives, in the current timeline.
	/// </summary>
	readonly Dictionary<Point, int> landingTimes = new Dictionary<Point, int>();
	TaskPlanner landingPlanner;

	public readonly List<FallDownMovement> lastMovements = new List<FallDownMovement>();

	public void init(ShuffleMatch3Core newCore)
	{
		core = newCore;
	}

	static bool canFall(Cell cell)
	{
		return cell.fruit != null && !cell.blockMovement && !cell.fruit.isConditionalFruit;
	}

	/// <summary>
	/// The cell a fruit falls into point from: the one above it, unless an extension links the
	/// cells otherwise (PortalAlgorithmExtension puts a portal's exit under its entrance). Null or a
	/// point off the board is the top, where new fruits come from.
	/// </summary>
	public Point.Modifier above = delegate(Point p) { return new Point(p.x, p.y + 1); };

	/// <summary>
	/// Lets everything fall once; returns the number of fruits moved or created. Each run of cells
	/// joined by above (a column) fills from its bottom up.
	/// </summary>
	public int fallDown()
	{
		Table table = core.algorithm.table;
		TaskPlanner planner = core.algorithm.taskPlanner;
		if (landingPlanner != planner || planner.tasks.Count == 0)
		{
			landingTimes.Clear();
			landingPlanner = planner;
		}
		lastMovements.Clear();
		HashSet<Point> hasBelow = new HashSet<Point>();
		table.forEach(delegate(Cell c, Point p) {
			Point a = above(p);
			if (a != null)
				hasBelow.Add(a);
		});
		int start = planner.endTime;
		int settled = planner.settledTime;
		int count = 0;
		for (int x = 0; x < table.width; x++)
		{
			for (int y = 0; y < table.height; y++)
			{
				Point bottom = new Point(x, y);
				if (hasBelow.Contains(bottom))
					continue;
				int created = 0;
				for (Point target = bottom; table.getCell(target) != null; target = above(target))
				{
					Cell cell = table.getCell(target);
					if (!Core_FruitSpawn.canHoldFruit(cell))
						continue;

					// The path up to the fruit that falls, in runs of cells one above the other.
					List<List<Point>> runs = new List<List<Point>>() { new List<Point>() { target } };
					Point source = null;
					bool blocked = false;
					for (Point p = above(target), last = target; table.getCell(p) != null; last = p, p = above(p))
					{
						if (p.x != last.x || p.y != last.y + 1)
							runs.Add(new List<Point>());
						runs[runs.Count - 1].Add(p);
						Cell from = table.getCell(p);
						if (!from.showable)
							continue;
						if (from.fruit == null && !from.blockMovement)
							continue;
						if (canFall(from))
							source = p;
						else
							blocked = true;
						break;
					}

					FallDownMovement movement = new FallDownMovement();
					movement.finalPoint = target;
					List<Point> top = runs[runs.Count - 1];
					if (source != null)
					{
						Cell from = table.getCell(source);
						cell.fruit = from.fruit;
						from.fruit = null;
						movement.moveFruit = cell.fruit;
					}
					else if (!blocked)
					{
						created++;
						cell.fruit = core.fruitSpawn.createRandomFruit();
						movement.newFruit = cell.fruit;
						movement.newFruitPoint = target;
						top.Add(new Point(top[top.Count - 1].x, top[top.Count - 1].y + created));
						movement._smoothly_appearing = true;
					}
					else
					{
						continue;
					}
					movement.startPoint = top[top.Count - 1];

					// Falling from the top run down; going through a portal takes one cell's time.
					int time = start;
					for (int i = runs.Count - 1; i >= 0; i--)
					{
						List<Point> run = runs[i];
						run.Reverse();
						if (i < runs.Count - 1)
						{
							time += FallCellTime;
							movement.portalSegment.Add(movement.segments.Count);
						}
						int end = time + (run[0].y - run[run.Count - 1].y) * FallCellTime;
						movement.segments.Add(run);
						movement.segmentsTiming.Add(new Timeframe(time, end));
						time = end;
					}
					movement.fullTime = new Timeframe(start, time);
					movement.pointDelays[target] = movement.fullTime;
					planner.tasks.Add(StateChange.create(CoreStates.FallDown, target, movement.fullTime.duration, start, cell.fruit.ID, movement));
					landingTimes[target] = movement.fullTime.end;
					if (movement.fullTime.end > settled)
						settled = movement.fullTime.end;
					lastMovements.Add(movement);
					count++;
				}
			}
		}
		if (count > 0)
		{
			planner.timeframes.Add(new Timeframe(start, settled));
			planner.settledTime = settled;
		}
		return count;
	}

	/// <summary>
	/// Records in delays when the last fruit falling onto point lands (if one does).
	/// </summary>
	public void getDelaysOverPoint(Point point, Dictionary<Point, int> delays, int pause_before_start)
	{
		int time;
		if (landingTimes.TryGetValue(point, out time))
			delays[point] = time + pause_before_start;
	}
}
