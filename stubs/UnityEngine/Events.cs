// Stand-in for the Unity engine's UnityEvent family: keeps the listeners that code adds and calls them in order on Invoke.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);
	public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

	public abstract class UnityEventBase
	{
		/// <summary>
		/// Holds only listeners added from code. Unity also keeps persistent listeners set in the
		/// Inspector, and RemoveAllListeners leaves those in place.
		/// </summary>
		internal readonly List<Delegate> listeners = new List<Delegate>();

		internal void Add(Delegate listener)
		{
			listeners.Add(listener);
		}

		internal void Remove(Delegate listener)
		{
			listeners.RemoveAll(l => l.Equals(listener));
		}

		public void RemoveAllListeners()
		{
			listeners.Clear();
		}
	}

	public class UnityEvent : UnityEventBase
	{
		public void AddListener(UnityAction call) => Add(call);
		public void RemoveListener(UnityAction call) => Remove(call);

		public void Invoke()
		{
			foreach (Delegate d in listeners.ToArray()) ((UnityAction)d)();
		}
	}

	public class UnityEvent<T0> : UnityEventBase
	{
		public void AddListener(UnityAction<T0> call) => Add(call);
		public void RemoveListener(UnityAction<T0> call) => Remove(call);

		public void Invoke(T0 arg0)
		{
			foreach (Delegate d in listeners.ToArray()) ((UnityAction<T0>)d)(arg0);
		}
	}

	public class UnityEvent<T0, T1> : UnityEventBase
	{
		public void AddListener(UnityAction<T0, T1> call) => Add(call);
		public void RemoveListener(UnityAction<T0, T1> call) => Remove(call);

		public void Invoke(T0 arg0, T1 arg1)
		{
			foreach (Delegate d in listeners.ToArray()) ((UnityAction<T0, T1>)d)(arg0, arg1);
		}
	}
}
