using System.Collections.Generic;

/// <summary>
/// Gravity: fruits fall straight down (towards row 0) into empty cells, passing over holes in
/// the board (cells that are not showable) but not through cells that block movement; an empty
/// cell with nothing that can fall into it from above gets a new fruit from the top of its column.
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
	/// Lets everything fall once; returns the number of fruits moved or created.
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
		int start = planner.endTime;
		int settled = planner.settledTime;
		int count = 0;
		for (int x = 0; x < table.width; x++)
		{
			int created = 0;
			for (int y = 0; y < table.height; y++)
			{
				Cell cell = table.getCell2(x, y);
				if (!Core_FruitSpawn.canHoldFruit(cell))
					continue;

				Point target = new Point(x, y);
				Point source = null;
				bool blocked = false;
				for (int sy = y + 1; sy < table.height; sy++)
				{
					Cell above = table.getCell2(x, sy);
					if (!above.showable)
						continue;
					if (above.fruit == null && !above.blockMovement)
						continue;
					if (canFall(above))
						source = new Point(x, sy);
					else
						blocked = true;
					break;
				}

				FallDownMovement movement = new FallDownMovement();
				movement.finalPoint = target;
				if (source != null)
				{
					Cell from = table.getCell(source);
					cell.fruit = from.fruit;
					from.fruit = null;
					movement.moveFruit = cell.fruit;
					movement.startPoint = source;
				}
				else if (!blocked)
				{
					created++;
					cell.fruit = core.fruitSpawn.createRandomFruit();
					movement.newFruit = cell.fruit;
					movement.newFruitPoint = target;
					movement.startPoint = new Point(x, table.height - 1 + created);
					movement._smoothly_appearing = true;
				}
				else
				{
					continue;
				}

				int distance = movement.startPoint.y - target.y;
				movement.fullTime = new Timeframe(start, start + distance * FallCellTime);
				movement.segments.Add(new List<Point>() { movement.startPoint, target });
				movement.segmentsTiming.Add(movement.fullTime);
				movement.pointDelays[target] = movement.fullTime;
				planner.tasks.Add(StateChange.create(CoreStates.FallDown, target, movement.fullTime.duration, start, cell.fruit.ID, movement));
				landingTimes[target] = movement.fullTime.end;
				if (movement.fullTime.end > settled)
					settled = movement.fullTime.end;
				lastMovements.Add(movement);
				count++;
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
