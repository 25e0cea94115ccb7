using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The board's cell tiles. createNormalTable lays a tile under every cell of the board (in
/// chess order when asked: alternate tiles dark); the inverted tables are the tutorial cover,
/// a dark tile on every cell except the lit ones (holes), through which the level background
/// shows. Tiles are in this renderer's local space, cellSize wide; nothing is drawn.
/// </summary>
public class TableRenderer : MonoBehaviour
{
	public class Tile
	{
		public Point point;
		public Rect rect;
		public bool dark;
	}

	public readonly List<Tile> tiles = new List<Tile>();
	public readonly List<Rect> holes = new List<Rect>();

	[System.NonSerialized]
	public int cellSize;
	[System.NonSerialized]
	public Sprite background;

	void clear(int newCellSize)
	{
		tiles.Clear();
		holes.Clear();
		background = null;
		cellSize = newCellSize;
	}

	static Vector2 cellOrigin(Table table, Point p, int size)
	{
		Vector2 v = table.direction_modifier(new Vector2(p.x, p.y));
		return new Vector2(v.x * size, v.y * size);
	}

	public void createNormalTable(Table table, int cell_size, bool chessOrder)
	{
		clear(cell_size);
		table.forEach(delegate(Cell cell, Point p)
		{
			if (!cell.showable)
				return;
			Vector2 origin = cellOrigin(table, p, cell_size);
			tiles.Add(new Tile
			{
				point = p,
				rect = new Rect(origin.x, origin.y, cell_size, cell_size),
				dark = chessOrder && (p.x + p.y) % 2 == 1
			});
		});
	}

	/// <summary>
	/// The cover for a tutorial move: every shown cell is dark except the points.
	/// </summary>
	public void createInvertedTable(Table table, int cell_size, List<Point> points, UI2DSprite backgroundSprite, BasicAnimation animation)
	{
		createInvertedTableForBoosterUsage(table, cell_size, points, backgroundSprite, animation, null);
	}

	/// <summary>
	/// As createInvertedTable, with one more hole over the booster button, so it stays visible.
	/// </summary>
	public void createInvertedTableForBoosterUsage(Table table, int cell_size, IEnumerable<Point> points, UI2DSprite backgroundSprite, BasicAnimation animation, UI2DSprite boosterSprite)
	{
		clear(cell_size);
		if (backgroundSprite != null)
			background = backgroundSprite.sprite2D;

		HashSet<Point> lit = new HashSet<Point>();
		if (points != null)
		{
			foreach (Point p in points)
				lit.Add(p);
		}

		table.forEach(delegate(Cell cell, Point p)
		{
			if (!cell.showable)
				return;
			Vector2 center = toLocal(animation.tablePointToRealWorldSpace(p));
			Rect rect = new Rect(center.x - cell_size * 0.5f, center.y - cell_size * 0.5f, cell_size, cell_size);
			if (lit.Contains(p))
				holes.Add(rect);
			else
				tiles.Add(new Tile { point = p, rect = rect, dark = true });
		});

		if (boosterSprite != null)
		{
			Vector2 center = toLocal(boosterSprite.transform.position);
			holes.Add(new Rect(center.x - boosterSprite.width * 0.5f, center.y - boosterSprite.height * 0.5f, boosterSprite.width, boosterSprite.height));
		}
	}

	Vector2 toLocal(Vector3 world)
	{
		Vector3 local = transform.InverseTransformPoint(world);
		return new Vector2(local.x, local.y);
	}
}
