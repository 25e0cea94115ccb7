using System.Collections.Generic;

/// <summary>
/// A move: swap swipe with to (the same point twice marks a tap, e.g. a booster). detonate lists
/// the cells the move makes go off, highlight extra cells a tutorial lights. scoreFloat is the
/// solver's rating of the move.
/// </summary>
public class GameMove
{
	public Point swipe;
	public Point to;
	public List<Point> detonate;
	public List<Point> highlight;
	public bool showArrow;
	public bool lockBoosterFromDestroy;
	public float scoreFloat;

	public GameMove(Point swipe, Point to, List<Point> debug_special_points = null, bool showArrow = false, bool lock_booster_from_destroy = true, List<Point> punchTarget = null)
	{
		this.swipe = swipe;
		this.to = to;
		detonate = debug_special_points ?? new List<Point>();
		this.showArrow = showArrow;
		lockBoosterFromDestroy = lock_booster_from_destroy;
		highlight = punchTarget;
	}

	public override string ToString()
	{
		return "Move " + swipe + " -> " + to;
	}
}
