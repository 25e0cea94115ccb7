using System.Collections.Generic;

/// <summary>
/// A straight run of same-coloured cells, from begin to end (both included), along a row or a
/// column.
/// </summary>
public class Line
{
	public Point begin;
	public Point end;

	public Line(Point begin, Point end)
	{
		this.begin = begin;
		this.end = end;
	}

	public int size()
	{
		return System.Math.Abs(end.x - begin.x) + System.Math.Abs(end.y - begin.y) + 1;
	}

	public List<Point> getPoints()
	{
		List<Point> list = new List<Point>();
		int dx = System.Math.Sign(end.x - begin.x);
		int dy = System.Math.Sign(end.y - begin.y);
		for (int i = 0; i < size(); i++)
			list.Add(new Point(begin.x + dx * i, begin.y + dy * i));
		return list;
	}

	public bool contains(Point p)
	{
		return p.x >= System.Math.Min(begin.x, end.x) && p.x <= System.Math.Max(begin.x, end.x)
			&& p.y >= System.Math.Min(begin.y, end.y) && p.y <= System.Math.Max(begin.y, end.y);
	}
}
