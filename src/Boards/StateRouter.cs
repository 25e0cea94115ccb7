using System.Collections.Generic;

namespace Boards
{
	/// <summary>
	/// Hands each state change that starts to the listeners the animation extensions registered
	/// for its state, in the order they registered.
	/// </summary>
	public class StateRouter
	{
		public delegate void StateListener(StateChange stateChange);

		readonly Dictionary<int, List<StateListener>> listeners = new Dictionary<int, List<StateListener>>();

		public void addListener(int state, StateListener listener)
		{
			List<StateListener> list;
			if (!listeners.TryGetValue(state, out list))
			{
				list = new List<StateListener>();
				listeners[state] = list;
			}
			list.Add(listener);
		}

		/// <summary>
		/// Returns whether any listener took the state change.
		/// </summary>
		public bool route(StateChange stateChange)
		{
			List<StateListener> list;
			if (!listeners.TryGetValue(stateChange.state, out list) || list.Count == 0)
				return false;
			foreach (StateListener listener in list.ToArray())
				listener(stateChange);
			return true;
		}

		public void destroy()
		{
			listeners.Clear();
		}
	}
}
