/// <summary>
/// Where a hero stands once a day is reached: the object isoId of world.json. With a taskId the
/// point applies on its own day only after that task is done; 0 means from the day's start.
/// </summary>
public class SerTaskSpawningPoint : JSONSupport
{
	public string heroId;
	public string isoId;
	public int taskId;

	public override void fromJSON(JSONObject obj)
	{
		heroId = obj.getString("hero");
		isoId = obj.getString("iso");
		taskId = obj.getInt("task");
	}
}
