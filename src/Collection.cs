using System.Collections.Generic;

/// <summary>
/// A level collection: a city of the map with its run of levels. Read from its resource file:
/// {"id": 1, "city": "...", "country": "...", "flag": "...", "hardLevels": [ids],
///  "levels": [{"id": 1, ...the level in the board format...}, ...],
///  "dialogs": [{"level": 2, ...a Dialog...}, ...]}.
/// Each level object is kept as read; LevelInfo(collection, levelId) builds the level from it.
/// </summary>
public class Collection : JSONSupport
{
	public int id;
	public string city = string.Empty;
	public string country = string.Empty;
	public string flag = string.Empty;

	/// <summary>
	/// Dialog shown on the map before the level it is keyed by.
	/// </summary>
	public Dictionary<int, Dialog> dialogs = new Dictionary<int, Dialog>();
	public List<int> hardLevels = new List<int>();
	public CollectionResources levelResources = new CollectionResources();

	private readonly SortedDictionary<int, JSONObject> _levels = new SortedDictionary<int, JSONObject>();

	public int firstLevel
	{
		get { return _levels.Count > 0 ? firstKey() : 0; }
	}

	public int lastLevel
	{
		get
		{
			int last = 0;
			foreach (int key in _levels.Keys)
				last = key;
			return last;
		}
	}

	public int levelsCount
	{
		get { return _levels.Count; }
	}

	public bool hasLevel(int levelId)
	{
		return _levels.ContainsKey(levelId);
	}

	public List<int> getLevelIds()
	{
		return new List<int>(_levels.Keys);
	}

	/// <summary>
	/// The level in the board format; null when the collection has no such level.
	/// </summary>
	public JSONObject getLevelJSON(int levelId)
	{
		JSONObject obj;
		return _levels.TryGetValue(levelId, out obj) ? obj : null;
	}

	/// <summary>
	/// Puts a level into the collection, replacing one of the same id (the solver plays its own
	/// levels this way). Its background is added to the collection's resources.
	/// </summary>
	public void setLevelJSON(int levelId, JSONObject level)
	{
		_levels[levelId] = level;
		if (level != null && level.hasKey("background"))
			levelResources.addFile(level.getString("background"));
	}

	public override void fromJSON(JSONObject obj)
	{
		id = obj.getInt("id");
		city = obj.getString("city") ?? string.Empty;
		country = obj.getString("country") ?? string.Empty;
		flag = obj.getString("flag") ?? string.Empty;

		JSONArray hard = obj.getArray("hardLevels");
		hardLevels = hard != null ? JSONArray.readInt(hard) : new List<int>();

		_levels.Clear();
		JSONArray levels = obj.getArray("levels");
		for (int i = 0; levels != null && i < levels.Count; i++)
		{
			JSONObject level = levels.getObject(i);
			setLevelJSON(level.getInt("id"), level);
		}

		dialogs = new Dictionary<int, Dialog>();
		JSONArray list = obj.getArray("dialogs");
		for (int i = 0; list != null && i < list.Count; i++)
		{
			JSONObject item = list.getObject(i);
			dialogs[item.getInt("level")] = JSONObject.read<Dialog>(item);
		}
	}

	private int firstKey()
	{
		foreach (int key in _levels.Keys)
			return key;
		return 0;
	}
}
