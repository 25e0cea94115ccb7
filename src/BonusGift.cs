using System.Collections.Generic;

/// <summary>
/// What a reward gives: coins, boosters and unlimited lives (milliseconds). Written as the
/// "benefit" of a price-list entry and as the "gift" of the gift pending actions, e.g.
/// {"coins": 550, "boosters": [[booster, count], ...], "livesDuration": 3600000, "title": "Coins"};
/// the booster pairs have the same layout as InnerProduct's.
/// </summary>
public class BonusGift : JSONSupport
{
	public int coins;
	public Dictionary<Booster, int> boosters = new Dictionary<Booster, int>();
	public long unlimitedLivesTime;
	public string title;

	public override JSONObject toJSON()
	{
		JSONObject obj = new JSONObject();
		obj.set("coins", coins);

		JSONArray arr = new JSONArray();
		foreach (KeyValuePair<Booster, int> pair in boosters)
		{
			arr.root.Add(new List<object>() { (int)pair.Key, pair.Value });
		}
		obj.set("boosters", arr);

		// Zero means no unlimited lives, so it is left out, as InnerProduct does.
		if (unlimitedLivesTime > 0)
			obj.set("livesDuration", unlimitedLivesTime);
		if (title != null)
			obj.set("title", title);
		return obj;
	}

	public override void fromJSON(JSONObject obj)
	{
		coins = obj.getInt("coins");

		boosters = new Dictionary<Booster, int>();
		JSONArray arr = obj.getArray("boosters");
		if (arr != null)
		{
			for (int i = 0; i < arr.Count; i++)
			{
				JSONArray item = arr.getArray(i);
				// Entries with fewer than two elements are skipped.
				if (item != null && item.Count >= 2)
				{
					boosters[(Booster)item.getInt(0)] = item.getInt(1);
				}
			}
		}

		unlimitedLivesTime = obj.getLong("livesDuration");
		title = obj.getString("title");
	}
}
