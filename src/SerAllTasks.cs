using System.Collections.Generic;

/// <summary>
/// All tasks of the zoo map (tasks.json): the days in ascending order, and the custom task
/// scripts played by id outside the days (event intros).
/// </summary>
public class SerAllTasks : JSONSupport
{
	public List<SerTaskDay> days = new List<SerTaskDay>();
	public Dictionary<string, SerTask> customTasks = new Dictionary<string, SerTask>();

	private readonly Dictionary<int, SerTask> tasksById = new Dictionary<int, SerTask>();

	public override void fromJSON(JSONObject obj)
	{
		days = JSONArray.read<SerTaskDay>(obj.getArray("days"));
		days.Sort((a, b) => a.dayId.CompareTo(b.dayId));

		tasksById.Clear();
		foreach (SerTaskDay day in days)
		{
			foreach (SerTask task in day.tasks)
			{
				tasksById[task.taskId] = task;
			}
		}

		customTasks = new Dictionary<string, SerTask>();
		JSONObject custom = obj.getObject("custom");
		if (custom != null)
		{
			foreach (string key in custom.Keys)
			{
				customTasks[key] = JSONObject.read<SerTask>(custom.getObject(key));
			}
		}
	}

	/// <summary>
	/// A task of any day; null for an unknown id.
	/// </summary>
	public SerTask getTaskById(int id)
	{
		SerTask task;
		if (tasksById.TryGetValue(id, out task))
		{
			return task;
		}
		return null;
	}

	public SerTask getCustomTaskById(string id)
	{
		SerTask task;
		if (id != null && customTasks.TryGetValue(id, out task))
		{
			return task;
		}
		return null;
	}

	/// <summary>
	/// The first task that offers a decor choice for the state group, or null.
	/// </summary>
	public SerTask getVariationTaskForGroup(string group_id)
	{
		foreach (SerTaskDay day in days)
		{
			foreach (SerTask task in day.tasks)
			{
				if (task.groupId == group_id && task.getVariationTask() != null)
				{
					return task;
				}
			}
		}
		return null;
	}
}
