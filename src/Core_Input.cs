/// <summary>
/// Turns clicks on cells into moves: a click selects a cell, a click on a neighbour swaps the two.
/// While a booster is armed the click applies it instead. hook_setClickPoint, when set, hears
/// every change of the selected cell.
/// </summary>
public class Core_Input
{
	public delegate void HookPointPtr(PointPtr point);

	public HookPointPtr hook_setClickPoint;

	ShuffleMatch3Core core;
	PointPtr clickPoint;
	bool swipeEnabled = true;

	public void init(ShuffleMatch3Core newCore)
	{
		core = newCore;
	}

	public void enableSwipe()
	{
		swipeEnabled = true;
	}

	void setClickPoint(PointPtr point)
	{
		clickPoint = point;
		if (core.algorithm.animation != null)
			core.algorithm.animation.setClickPoint(point);
		if (hook_setClickPoint != null)
			hook_setClickPoint(point);
	}

	/// <summary>
	/// A click on a cell; returns true when it made a move or used a booster.
	/// </summary>
	public bool onCellClick(Point point)
	{
		if (!core.gameRunner.isWaitingForInput)
			return false;
		if (core.boosters.hasActiveBooster)
		{
			bool applied = core.boosters.applyActiveBooster(point);
			// The swap booster keeps its first cell selected until the second click.
			bool selecting = !applied && core.boosters.hasActiveBooster && core.boosters.getActiveBooster() == Booster.Swipe
				&& Cell.canSwipeCell(core.algorithm.table.getCell(point));
			setClickPoint(selecting ? new PointPtr(point) : null);
			return applied;
		}
		if (!swipeEnabled)
			return false;
		if (clickPoint != null && areNeighbours(clickPoint, point))
		{
			Point from = new Point(clickPoint.x, clickPoint.y);
			setClickPoint(null);
			return core.swipe.swipe(from, point);
		}
		if (Cell.canSwipeCell(core.algorithm.table.getCell(point)))
			setClickPoint(new PointPtr(point));
		else
			setClickPoint(null);
		return false;
	}

	/// <summary>
	/// A drag from one cell onto its neighbour.
	/// </summary>
	public bool onSwipe(Point from, Point to)
	{
		setClickPoint(null);
		if (!swipeEnabled || !core.gameRunner.isWaitingForInput)
			return false;
		return core.swipe.swipe(from, to);
	}

	public static bool areNeighbours(Point a, Point b)
	{
		return System.Math.Abs(a.x - b.x) + System.Math.Abs(a.y - b.y) == 1;
	}
}
