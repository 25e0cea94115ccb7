using System.Collections.Generic;

/// <summary>
/// A task of the zoo map (tasks.json): its price in stars, the tasks it waits for, the state group
/// of world.json it changes, the states that group takes for each server id the task reports
/// (TaskManager.ServerID_Timer while building, ServerID_Done when done, others for decor
/// variants), and the script TasksActionViewer plays for it.
/// </summary>
public class SerTask : JSONSupport
{
	public int taskId;
	public string title;
	public int stars;
	public string groupId;
	public string timerHeroIcon;
	public List<int> dependencies = new List<int>();
	public List<SerTaskAction> actions = new List<SerTaskAction>();
	public Dictionary<int, string> states = new Dictionary<int, string>();

	public override void fromJSON(JSONObject obj)
	{
		taskId = obj.getInt("id");
		title = obj.getString("title");
		stars = obj.getInt("stars");
		groupId = obj.getString("group");
		timerHeroIcon = obj.getString("timerHeroIcon");
		dependencies = JSONArray.readInt(obj.getArray("dependencies"));
		actions = JSONArray.read<SerTaskAction>(obj.getArray("actions"));
		states = new Dictionary<int, string>();
		JSONObject json_states = obj.getObject("states");
		if (json_states != null)
		{
			foreach (string key in json_states.Keys)
			{
				int server_id;
				if (int.TryParse(key, out server_id))
				{
					states[server_id] = json_states.getString(key);
				}
			}
		}
	}

	/// <summary>
	/// The group state shown for a server id, or null when the task has none for it.
	/// </summary>
	public string getStateByServerId(int server_id)
	{
		string state;
		if (states.TryGetValue(server_id, out state))
		{
			return state;
		}
		return null;
	}

	/// <summary>
	/// Milliseconds of the task's construction timer (its ChangeStateWithTimer step); 0 without
	/// one.
	/// </summary>
	public long getTimerTime()
	{
		foreach (SerTaskAction action in actions)
		{
			if (action.type == TaskActionType.ChangeStateWithTimer)
			{
				return action.timerTime * 1000L;
			}
		}
		return 0L;
	}

	/// <summary>
	/// The decor choice of the task (its ChangeStateChoose step), which the player may change again
	/// later; null when the task offers none.
	/// </summary>
	public SerTaskAction getVariationTask()
	{
		foreach (SerTaskAction action in actions)
		{
			if (action.type == TaskActionType.ChangeStateChoose)
			{
				return action;
			}
		}
		return null;
	}
}
