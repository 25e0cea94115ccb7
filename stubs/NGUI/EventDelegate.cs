// Stand-in for NGUI's EventDelegate: a callback kept in a widget's event list (button clicks, toggle and value changes) and called when it fires.
using System.Collections.Generic;

public class EventDelegate
{
	public delegate void Callback();

	public Callback callback;

	public EventDelegate(Callback call) { callback = call; }

	public bool Execute()
	{
		if (callback == null) return false;
		callback();
		return true;
	}

	// Runs every delegate of the list in order.
	public static void Execute(List<EventDelegate> list)
	{
		if (list == null) return;
		foreach (EventDelegate del in list.ToArray())
		{
			if (del != null) del.Execute();
		}
	}

	public static EventDelegate Add(List<EventDelegate> list, Callback callback)
	{
		EventDelegate del = new EventDelegate(callback);
		list.Add(del);
		return del;
	}
}
