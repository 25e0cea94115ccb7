using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One level as its JSON describes it (see the README's level format): the board, the colours
/// in play, the moves, the aims, the star scores and the background. Features read their own
/// fields (layer grids such as "rollOut") from json.
/// </summary>
public class LevelInfo : JSONSupport
{
	public int levelId;
	public Collection collection;
	public string version = "";
	public int moves;
	public Table table;
	public LevelTasks tasks = new LevelTasks();
	public List<int> colors = new List<int>();
	public string background = "";
	public int starScore1;
	public int starScore2;
	public int starScore3;
	public JSONObject json = new JSONObject();

	public LevelInfo()
	{
	}

	public LevelInfo(Collection collection, int levelId)
	{
		this.collection = collection;
		this.levelId = levelId;
		JSONObject obj = collection.getLevelJSON(levelId);
		if (obj != null)
			fromJSON(obj);
		else
			Debug.LogError("Level " + levelId + " is not in the collection");
	}

	public static LevelInfo createFromJSON(string text)
	{
		LevelInfo level = new LevelInfo();
		level.fromJSON(new JSONObject(text));
		return level;
	}

	public override void fromJSON(JSONObject obj)
	{
		json = obj;
		if (obj.hasKey("id"))
			levelId = obj.getInt("id");
		// The version may be written as a number or a string.
		version = obj.hasKey("version") ? System.Convert.ToString(obj.root["version"], System.Globalization.CultureInfo.InvariantCulture) : "";
		moves = obj.getInt("moves");
		background = obj.getString("background") ?? "";

		JSONArray stars = obj.getArray("stars");
		if (stars != null && stars.Count >= 3)
		{
			starScore1 = stars.getInt(0);
			starScore2 = stars.getInt(1);
			starScore3 = stars.getInt(2);
		}

		colors = new List<int>();
		JSONArray colorList = obj.getArray("colors");
		if (colorList != null)
		{
			colors = JSONArray.readInt(colorList);
		}
		else
		{
			int count = obj.hasKey("colors") ? obj.getInt("colors") : StandartCombinations.allowedColors.Count;
			for (int i = 0; i < count && i < StandartCombinations.allowedColors.Count; i++)
				colors.Add(StandartCombinations.allowedColors[i]);
		}

		table = parseTable(obj.getArray("table"));

		tasks = new LevelTasks();
		JSONArray taskList = obj.getArray("tasks");
		if (taskList != null)
		{
			for (int i = 0; i < taskList.Count; i++)
			{
				AimPart part = new AimPart();
				part.fromJSON(taskList.getObject(i));
				if (part.aimInfo != null)
					tasks.aimParts.Add(part);
			}
		}
	}

	public override JSONObject toJSON()
	{
		return json;
	}

	/// <summary>
	/// Rows top first. '.' is a cell that gets a random fruit, a digit a cell with a fruit of that
	/// colour, '-' or a space no cell.
	/// </summary>
	static Table parseTable(JSONArray rows)
	{
		if (rows == null || rows.Count == 0)
			return new Table(0, 0);
		int height = rows.Count;
		int width = 0;
		for (int r = 0; r < height; r++)
			width = Mathf.Max(width, rows.getString(r).Length);

		Table result = new Table(width, height);
		for (int x = 0; x < width; x++)
		{
			for (int y = 0; y < height; y++)
				result.setCell(x, y, new Cell() { showable = false });
		}
		for (int r = 0; r < height; r++)
		{
			string row = rows.getString(r);
			int y = height - 1 - r;
			for (int x = 0; x < row.Length; x++)
			{
				char c = row[x];
				Cell cell = new Cell();
				if (c == '-' || c == ' ')
					cell.showable = false;
				else if (c >= '0' && c <= '9')
					cell.fruit = new Fruit(0, c - '0', StandartFruitType.Normal, 0);
				result.setCell(x, y, cell);
			}
		}
		return result;
	}

	public bool hasField(string field)
	{
		return field != null && json.hasKey(field);
	}

	/// <summary>
	/// A grid field in the table's shape (rows top first), one digit per cell; other characters
	/// count as 0. Null when the level has no such field.
	/// </summary>
	public int[,] getLayerGrid(string field)
	{
		if (!hasField(field) || table == null)
			return null;
		JSONArray rows = json.getArray(field);
		if (rows == null)
			return null;
		int[,] grid = new int[table.width, table.height];
		for (int r = 0; r < rows.Count && r < table.height; r++)
		{
			string row = rows.getString(r);
			int y = table.height - 1 - r;
			for (int x = 0; x < row.Length && x < table.width; x++)
			{
				if (row[x] >= '0' && row[x] <= '9')
					grid[x, y] = row[x] - '0';
			}
		}
		return grid;
	}
}
