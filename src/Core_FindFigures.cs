using System.Collections.Generic;

/// <summary>
/// Finds the figures on the board: every row or column run of three or more matchable fruits of
/// one colour is a line, and lines that share a cell make one figure (an L, a T, a cross).
/// </summary>
public class Core_FindFigures
{
	public const int MinLine = 3;

	ShuffleMatch3Core core;

	public void init(ShuffleMatch3Core newCore)
	{
		core = newCore;
	}

	public List<Line> findLines()
	{
		Table table = core.algorithm.table;
		List<Line> lines = new List<Line>();
		for (int y = 0; y < table.height; y++)
			scan(table, lines, 0, y, 1, 0, table.width);
		for (int x = 0; x < table.width; x++)
			scan(table, lines, x, 0, 0, 1, table.height);
		return lines;
	}

	static void scan(Table table, List<Line> lines, int x0, int y0, int dx, int dy, int length)
	{
		int runStart = 0;
		int runColor = Fruit.NoColor;
		for (int i = 0; i <= length; i++)
		{
			int color = Fruit.NoColor;
			if (i < length)
			{
				Cell cell = table.getCell2(x0 + dx * i, y0 + dy * i);
				if (Cell.canMatchCell(cell))
					color = cell.fruit.color;
			}
			if (color == runColor && color != Fruit.NoColor)
				continue;
			if (runColor != Fruit.NoColor && i - runStart >= MinLine)
			{
				lines.Add(new Line(new Point(x0 + dx * runStart, y0 + dy * runStart), new Point(x0 + dx * (i - 1), y0 + dy * (i - 1))));
			}
			runStart = i;
			runColor = color;
		}
	}

	public List<Figure> findFigures()
	{
		List<Line> lines = findLines();
		List<Figure> figures = new List<Figure>();
		bool[] used = new bool[lines.Count];
		for (int i = 0; i < lines.Count; i++)
		{
			if (used[i])
				continue;
			used[i] = true;
			Figure figure = new Figure();
			figure.addLine(lines[i]);
			bool grown = true;
			while (grown)
			{
				grown = false;
				for (int j = 0; j < lines.Count; j++)
				{
					if (used[j] || !touches(figure, lines[j]))
						continue;
					used[j] = true;
					figure.addLine(lines[j]);
					grown = true;
				}
			}
			figures.Add(figure);
		}
		return figures;
	}

	static bool touches(Figure figure, Line line)
	{
		foreach (Point p in line.getPoints())
		{
			if (figure.points.Contains(p))
				return true;
		}
		return false;
	}
}
