using System.Collections.Generic;

/// <summary>
/// Makes new fruits in the level's colours: the random fill of the board at the start (with no
/// ready-made line of three), the fruits that drop in from the top, and the shuffle.
/// </summary>
public class Core_FruitSpawn
{
	ShuffleMatch3Core core;
	readonly List<RandomFruitCreator> startFruitCreators = new List<RandomFruitCreator>();

	public void init(ShuffleMatch3Core newCore)
	{
		core = newCore;
	}

	/// <summary>
	/// Creators asked about every cell the start fill puts a fruit on.
	/// </summary>
	public void addStartFruitCreator(RandomFruitCreator creator)
	{
		startFruitCreators.Add(creator);
	}

	List<int> colors
	{
		get
		{
			List<int> list = core.level_info.colors;
			if (list == null || list.Count == 0)
				list = StandartCombinations.allowedColors;
			return list;
		}
	}

	public int randomColor()
	{
		return URandom.getArrayRandomElement(colors);
	}

	public Fruit createRandomFruit()
	{
		return new Fruit(core.algorithm.NextID, randomColor(), StandartFruitType.Normal, 0);
	}

	public static bool canHoldFruit(Cell cell)
	{
		return cell != null && cell.showable && cell.fruit == null && !cell.blockMovement;
	}

	/// <summary>
	/// Puts a random fruit on every empty cell, from the bottom row up, avoiding colours that
	/// would complete a line of three with the two cells to the left or below.
	/// </summary>
	public void fillBoard()
	{
		Table table = core.algorithm.table;
		for (int y = 0; y < table.height; y++)
		{
			for (int x = 0; x < table.width; x++)
			{
				Cell cell = table.getCell2(x, y);
				if (!canHoldFruit(cell))
					continue;
				List<int> allowed = new List<int>(colors);
				allowed.Remove(sameColor(table, x - 1, y, x - 2, y));
				allowed.Remove(sameColor(table, x, y - 1, x, y - 2));
				if (allowed.Count == 0)
					allowed = colors;
				cell.fruit = new Fruit(core.algorithm.NextID, URandom.getArrayRandomElement(allowed), StandartFruitType.Normal, 0);
				Point p = new Point(x, y);
				foreach (RandomFruitCreator creator in startFruitCreators)
				{
					if (creator.create(p) != null)
						break;
				}
			}
		}
	}

	static int sameColor(Table table, int x1, int y1, int x2, int y2)
	{
		int c1 = Cell.getCellColor(table.getCell2(x1, y1));
		int c2 = Cell.getCellColor(table.getCell2(x2, y2));
		return c1 == c2 ? c1 : Fruit.NoColor;
	}

	/// <summary>
	/// Deals the colours of the plain movable fruits out again until the board has no line of
	/// three and at least one move (or the tries run out).
	/// </summary>
	public void shuffle()
	{
		Table table = core.algorithm.table;
		List<Cell> cells = new List<Cell>();
		List<int> cellColors = new List<int>();
		table.forEach(delegate(Cell cell, Point p) {
			if (Cell.canSwipeCell(cell) && cell.fruit.type == StandartFruitType.Normal && Fruit.hasColor(cell.fruit))
			{
				cells.Add(cell);
				cellColors.Add(cell.fruit.color);
			}
		});
		for (int attempt = 0; attempt < 50; attempt++)
		{
			URandom.shuffleArray(cellColors);
			for (int i = 0; i < cells.Count; i++)
				cells[i].fruit.color = cellColors[i];
			if (core.findFigures.findLines().Count == 0 && core.findMoves.findPossibleMoves().Count > 0)
				return;
		}
		// The colours in the level cannot be dealt into a playable board: new ones are drawn.
		foreach (Cell cell in cells)
			cell.fruit.color = randomColor();
	}
}
