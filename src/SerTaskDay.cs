using System.Collections.Generic;

/// <summary>
/// One day of the zoo map: its tasks (all done opens the next day), the icon of the task pop-up,
/// and where the heroes stand during it.
/// </summary>
public class SerTaskDay : JSONSupport
{
	public int dayId;
	public string dayIcon;
	public List<SerTask> tasks = new List<SerTask>();
	public List<SerTaskSpawningPoint> spawningPoints = new List<SerTaskSpawningPoint>();

	public override void fromJSON(JSONObject obj)
	{
		dayId = obj.getInt("day");
		dayIcon = obj.getString("icon");
		tasks = JSONArray.read<SerTask>(obj.getArray("tasks"));
		spawningPoints = JSONArray.read<SerTaskSpawningPoint>(obj.getArray("spawn"));
	}
}
