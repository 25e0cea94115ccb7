using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The board: width x height cells; a hole in the board is a cell that is not showable (it holds
/// nothing and fruits fall past it). Outside the board getCell gives null.
/// The direction_* members map board coordinates to screen coordinates; the board is drawn
/// unrotated, so they are identities.
/// </summary>
public class Table
{
	public delegate Vector2 Vector2Modifier(Vector2 v);

	public readonly int width;
	public readonly int height;
	readonly Cell[,] cells;

	public float direction_rotationAngle = 0f;
	public Vector2Modifier direction_modifier = delegate(Vector2 v) { return v; };
	public Vector2Modifier direction_rotateAnchorPoint = delegate(Vector2 v) { return v; };

	public Table(int width, int height)
	{
		this.width = width;
		this.height = height;
		cells = new Cell[width, height];
	}

	public Vector2 direction_backModifier(Vector2 v)
	{
		return v;
	}

	public Size direction_widthHeight(int w, int h)
	{
		return new Size(w, h);
	}

	public bool isInside(int x, int y)
	{
		return x >= 0 && y >= 0 && x < width && y < height;
	}

	public Cell getCell2(int x, int y)
	{
		return isInside(x, y) ? cells[x, y] : null;
	}

	public Cell getCell(Point p)
	{
		return p == null ? null : getCell2(p.x, p.y);
	}

	public void setCell(int x, int y, Cell cell)
	{
		cells[x, y] = cell;
	}

	/// <summary>
	/// Calls back for every cell (holes too), column by column from the bottom.
	/// </summary>
	public void forEach(Action<Cell, Point> callback)
	{
		for (int x = 0; x < width; x++)
		{
			for (int y = 0; y < height; y++)
			{
				if (cells[x, y] != null)
					callback(cells[x, y], new Point(x, y));
			}
		}
	}

	static readonly Point[] NeighbourOffsets = { new Point(1, 0), new Point(-1, 0), new Point(0, 1), new Point(0, -1) };

	public List<Point> getCellNeighboursPoints(Point p)
	{
		List<Point> list = new List<Point>();
		foreach (Point d in NeighbourOffsets)
		{
			if (Cell.canDetonateCell(getCell2(p.x + d.x, p.y + d.y)))
				list.Add(new Point(p.x + d.x, p.y + d.y));
		}
		return list;
	}

	/// <summary>
	/// Direction from a to b in degrees, 0 to 360 counter-clockwise from the +x axis.
	/// </summary>
	public float getAngleBetweenPoints(Point a, Point b)
	{
		float angle = Mathf.Atan2(b.y - a.y, b.x - a.x) * Mathf.Rad2Deg;
		if (angle < 0)
			angle += 360f;
		return angle;
	}

	public Table clone()
	{
		Table copy = new Table(width, height);
		copy.direction_rotationAngle = direction_rotationAngle;
		copy.direction_modifier = direction_modifier;
		copy.direction_rotateAnchorPoint = direction_rotateAnchorPoint;
		for (int x = 0; x < width; x++)
		{
			for (int y = 0; y < height; y++)
			{
				if (cells[x, y] != null)
				{
					Cell c = new Cell();
					cells[x, y].copyTo(c);
					copy.cells[x, y] = c;
				}
			}
		}
		return copy;
	}

	/// <summary>
	/// One text row per board row, top row first: the colour digit of a fruit, its type letter
	/// after it for a special (L line, S super, B bomb), '.' for an empty cell, '-' for a hole.
	/// </summary>
	public string serialize()
	{
		System.Text.StringBuilder sb = new System.Text.StringBuilder();
		for (int y = height - 1; y >= 0; y--)
		{
			for (int x = 0; x < width; x++)
			{
				Cell c = cells[x, y];
				if (c == null || !c.showable)
					sb.Append("- ");
				else if (c.fruit == null)
					sb.Append(". ");
				else
				{
					sb.Append(c.fruit.color);
					if (c.fruit.type == StandartFruitType.Normal)
						sb.Append(' ');
					else if (c.fruit.type == StandartFruitType.Line)
						sb.Append('L');
					else if (c.fruit.type == StandartFruitType.Super)
						sb.Append('S');
					else if (c.fruit.type == StandartFruitType.Bomb)
						sb.Append('B');
					else
						sb.Append('?');
				}
			}
			sb.Append('\n');
		}
		return sb.ToString();
	}
}
