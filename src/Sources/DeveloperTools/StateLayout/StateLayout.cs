using System;
using System.Collections.Generic;
using UnityEngine;

namespace Sources.DeveloperTools.StateLayout
{
	/// <summary>
	/// Shows one of several layouts of a view: each state, named after a value of an enum marked
	/// [StateLayoutEnum], lists the objects it shows. setState hides the objects of the other states
	/// and shows those of the given one (an object listed in both stays shown).
	/// </summary>
	public class StateLayout : MonoBehaviour
	{
		[Serializable]
		public class State
		{
			public string name;
			public List<GameObject> objects = new List<GameObject>();
		}

		public List<State> states = new List<State>();

		public void setState(Enum value)
		{
			string name = value.ToString();
			State shown = states.Find(s => s.name == name);
			if (shown == null)
			{
				Debug.LogWarning("StateLayout " + gameObject.name + " has no state " + name);
			}
			foreach (State s in states)
			{
				if (s == shown) continue;
				foreach (GameObject go in s.objects)
				{
					if (go != null && (shown == null || !shown.objects.Contains(go))) go.SetActive(false);
				}
			}
			if (shown != null)
			{
				foreach (GameObject go in shown.objects)
				{
					if (go != null) go.SetActive(true);
				}
			}
		}
	}
}
