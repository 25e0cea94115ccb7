using UnityEngine;

/// <summary>
/// A cell position on the board: x is the column, y the row (0 is the bottom row, fruits fall
/// towards it). Two points with the same x and y are equal, so points can key dictionaries.
/// </summary>
public class Point
{
	public delegate Point Modifier(Point point);

	public int x;
	public int y;

	/// <summary>
	/// Maps a scan along x onto a scan along x (Horizontal) or along y (Vertical).
	/// </summary>
	public static readonly Modifier Horizontal = delegate(Point p) { return new Point(p.x, p.y); };
	public static readonly Modifier Vertical = delegate(Point p) { return new Point(p.y, p.x); };

	public Point(int x, int y)
	{
		this.x = x;
		this.y = y;
	}

	public Point(Vector2 v)
	{
		x = Mathf.RoundToInt(v.x);
		y = Mathf.RoundToInt(v.y);
	}

	public static implicit operator Vector2(Point v)
	{
		return new Vector2(v.x, v.y);
	}

	public override bool Equals(object obj)
	{
		Point p = obj as Point;
		return p != null && p.x == x && p.y == y;
	}

	public override int GetHashCode()
	{
		return x * 1000 + y;
	}

	public override string ToString()
	{
		return "(" + x + "," + y + ")";
	}
}
