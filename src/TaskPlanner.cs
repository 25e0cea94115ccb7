using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Collects the animation tasks of one move on a timeline. Each batch (a detonation, a fall) is
/// a timeframe; a new batch starts no earlier than the board settled after the previous fall.
/// startAnimation hands the tasks to the animation in time order and starts a new timeline.
/// </summary>
public class TaskPlanner
{
	public readonly List<StateChange> tasks = new List<StateChange>();
	public readonly List<Timeframe> timeframes = new List<Timeframe>();

	/// <summary>
	/// Time at which the board last came to rest (after the latest fall).
	/// </summary>
	public int settledTime;

	public int endTime
	{
		get
		{
			int end = 0;
			foreach (Timeframe t in timeframes)
			{
				if (t.end > end)
					end = t.end;
			}
			return end;
		}
	}

	public int getMinStartDelay(List<StateChange> list, int pause_before_start)
	{
		return settledTime + pause_before_start;
	}

	/// <summary>
	/// Moves the tasks (their times relative to 0) to start at startTime and records their span.
	/// </summary>
	public void addTasksWithDelayAsLastTimeframe(int startTime, List<StateChange> list)
	{
		int end = startTime;
		foreach (StateChange sc in list)
		{
			sc.startTime += startTime;
			if (sc.endTime > end)
				end = sc.endTime;
			tasks.Add(sc);
		}
		timeframes.Add(new Timeframe(startTime, end));
	}

	public void addTask(StateChange sc)
	{
		tasks.Add(sc);
		timeframes.Add(new Timeframe(sc.startTime, sc.endTime));
	}

	/// <summary>
	/// Returns the tasks in start order and empties the timeline.
	/// </summary>
	public List<StateChange> takeAll()
	{
		List<StateChange> list = tasks.OrderBy(t => t.startTime).ToList();
		clear();
		return list;
	}

	public void clear()
	{
		tasks.Clear();
		timeframes.Clear();
		settledTime = 0;
	}
}
