/*
 * Lists every swap that would do something: each cell is paired with its right and upper
 * neighbour, so each neighbouring pair is tried once. A pair counts when its two pieces form a
 * combo, or when swapping them makes a line of three or more. The moves found replace moves; the
 * first becomes the hint, which goes to the animation except during a solver trial.
 */
using System.Collections.Generic;

/// <summary>
/// Lists the possible moves: swaps of two neighbouring movable fruits that make a line of three,
/// or that are a combo of special pieces.
/// </summary>
public class Core_FindMoves
{
	ShuffleMatch3Core core;

	public List<GameMove> moves = new List<GameMove>();

	public void init(ShuffleMatch3Core newCore)
	{
		core = newCore;
	}

	public List<GameMove> findPossibleMoves()
	{
		Table table = core.algorithm.table;
		List<GameMove> found = new List<GameMove>();
		// Cells are visited column by column from x 0, so the hint is the move found first in that
		// order.
		for (int x = 0; x < table.width; x++)
		{
			for (int y = 0; y < table.height; y++)
			{
				tryMove(table, found, new Point(x, y), new Point(x + 1, y));
				tryMove(table, found, new Point(x, y), new Point(x, y + 1));
			}
		}
		moves = found;
		if (!core.simulating && core.algorithm.animation != null)
			core.algorithm.animation.setHintInfo(getHint());
		return moves;
	}

	public GameMove getHint()
	{
		return moves.Count > 0 ? moves[0] : null;
	}

	void tryMove(Table table, List<GameMove> found, Point a, Point b)
	{
		Cell ca = table.getCell(a);
		Cell cb = table.getCell(b);
		if (!Cell.canSwipeCell(ca) || !Cell.canSwipeCell(cb))
			return;
		// A combo needs no matching line, so its move carries an empty point list.
		if (core.detonation.isMatchingCombo(a, b))
		{
			found.Add(new GameMove(a, b, new List<Point>()));
			return;
		}
		// The fruits are swapped in the real table for the check and swapped back below; the board
		// must end unchanged.
		Fruit f = ca.fruit;
		ca.fruit = cb.fruit;
		cb.fruit = f;
		List<Point> matched = new List<Point>();
		collectLinePoints(table, a, matched);
		collectLinePoints(table, b, matched);
		// ca now holds cb's old fruit, which goes back to cb, and f goes back to ca.
		cb.fruit = ca.fruit;
		ca.fruit = f;
		if (matched.Count > 0)
			found.Add(new GameMove(a, b, matched));
	}

	/// <summary>
	/// Adds the points of the row and column lines of three or more through p.
	/// </summary>
	static void collectLinePoints(Table table, Point p, List<Point> result)
	{
		Cell cell = table.getCell(p);
		if (!Cell.canMatchCell(cell))
			return;
		int color = cell.fruit.color;
		foreach (Point dir in new[] { new Point(1, 0), new Point(0, 1) })
		{
			List<Point> run = new List<Point>() { p };
			// Walks outward from p both ways along one axis: with colours R R p R in a row and p
			// red, the run is four cells long.
			for (int sign = -1; sign <= 1; sign += 2)
			{
				for (int i = 1; ; i++)
				{
					Point q = new Point(p.x + dir.x * i * sign, p.y + dir.y * i * sign);
					Cell c = table.getCell(q);
					if (!Cell.canMatchCell(c) || c.fruit.color != color)
						break;
					run.Add(q);
				}
			}
			if (run.Count >= Core_FindFigures.MinLine)
			{
				foreach (Point q in run)
				{
					// Lines through a and b can share cells, so duplicates are skipped.
					if (!result.Contains(q))
						result.Add(q);
				}
			}
		}
	}
}
