using System.Collections.Generic;

/// <summary>
/// A set of cells that detonate together: the lines of one colour that touch each other (a
/// line, an L, a T or a cross), or a single point.
/// </summary>
public class Figure
{
	public readonly List<Line> lines = new List<Line>();
	public readonly List<Point> points = new List<Point>();

	public void addLine(Line line)
	{
		lines.Add(line);
		foreach (Point p in line.getPoints())
		{
			if (!points.Contains(p))
				points.Add(p);
		}
	}

	public static Figure createFromPoint(Point point)
	{
		Figure figure = new Figure();
		figure.points.Add(new Point(point.x, point.y));
		return figure;
	}

	public int getMinY()
	{
		int min = int.MaxValue;
		foreach (Point p in points)
		{
			if (p.y < min)
				min = p.y;
		}
		return min;
	}

	/// <summary>
	/// The point where two lines cross, or the middle of the longest line.
	/// </summary>
	public Point getCenter()
	{
		if (lines.Count == 0)
			return points.Count > 0 ? points[0] : null;
		for (int i = 0; i < lines.Count; i++)
		{
			for (int j = i + 1; j < lines.Count; j++)
			{
				foreach (Point p in lines[i].getPoints())
				{
					if (lines[j].contains(p))
						return p;
				}
			}
		}
		Line longest = lines[0];
		foreach (Line l in lines)
		{
			if (l.size() > longest.size())
				longest = l;
		}
		return longest.getPoints()[longest.size() / 2];
	}
}
