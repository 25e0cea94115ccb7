/// <summary>
/// Swaps two neighbouring fruits and runs the detonation of the swap. The last swap is kept for
/// the combo processors and for placing the special pieces it makes; swipeBack undoes a swap
/// that matched nothing.
/// </summary>
public class Core_Swipe
{
	public const int SwipeTime = 200;

	ShuffleMatch3Core core;
	SwipeInfo lastSwipeInfo;

	public void init(ShuffleMatch3Core newCore)
	{
		core = newCore;
	}

	public SwipeInfo getLastSwipeInfo()
	{
		return lastSwipeInfo;
	}

	public void clearLastSwipeInfo()
	{
		lastSwipeInfo = null;
	}

	public bool canSwipe(Point from, Point to)
	{
		Table table = core.algorithm.table;
		return Core_Input.areNeighbours(from, to) && Cell.canSwipeCell(table.getCell(from)) && Cell.canSwipeCell(table.getCell(to));
	}

	/// <summary>
	/// Exchanges the fruits of two cells and records the swap (cells as they are after it).
	/// </summary>
	public void exchange(Point from, Point to, int state)
	{
		Table table = core.algorithm.table;
		Cell a = table.getCell(from);
		Cell b = table.getCell(to);
		Fruit f = a.fruit;
		a.fruit = b.fruit;
		b.fruit = f;

		TaskPlanner planner = core.algorithm.taskPlanner;
		int start = planner.endTime;
		planner.addTask(StateChange.create(state, to, SwipeTime, start, b.fruit.ID, from));
		planner.addTask(StateChange.create(state, from, SwipeTime, start, a.fruit.ID, to));
		planner.settledTime = start + SwipeTime;

		lastSwipeInfo = new SwipeInfo();
		lastSwipeInfo.swipe = new Point(from.x, from.y);
		lastSwipeInfo.to = new Point(to.x, to.y);
		lastSwipeInfo.swipeCell = a;
		lastSwipeInfo.toCell = b;
	}

	/// <summary>
	/// A player's swap. Returns false, changing nothing, when it is not allowed now (not
	/// neighbours, a cell that cannot move, a turn still running, the level over). A swap that
	/// matches nothing is made and undone without using a move, and returns true.
	/// </summary>
	public bool swipe(Point from, Point to)
	{
		if (!core.gameRunner.isWaitingForInput || !canSwipe(from, to))
			return false;
		exchange(from, to, CoreStates.Swipe);
		core.signalSwipe.Invoke();
		core.detonation.prepareForDetonation(1);
		core.detonation.startDetonation(false, false, false, new PointPtr(from), new PointPtr(to), true);
		core.gameRunner.finishCalculation();
		return true;
	}

	public void swipeBack(Point from, Point to)
	{
		exchange(from, to, CoreStates.SwipeBack);
		lastSwipeInfo = null;
	}
}
