// Stand-in for the Unity engine's Object: identity, name, destruction (at the end of the frame), Instantiate, and the lookups by type.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		static int nextInstanceId;

		int instanceId = ++nextInstanceId;
		string objectName = "";
		internal bool destroyed;

		public virtual string name
		{
			get { return objectName; }
			set { objectName = value; }
		}

		public int GetInstanceID()
		{
			return instanceId;
		}

		public override string ToString()
		{
			return name + " (" + GetType().FullName + ")";
		}

		public override bool Equals(object other)
		{
			Object o = other as Object;
			if (ReferenceEquals(o, null) && other != null) return false;
			return this == o;
		}

		public override int GetHashCode()
		{
			return instanceId;
		}

		static bool IsAlive(Object o)
		{
			return !ReferenceEquals(o, null) && !o.destroyed;
		}

		public static implicit operator bool(Object o)
		{
			return IsAlive(o);
		}

		public static bool operator ==(Object a, Object b)
		{
			if (ReferenceEquals(a, b)) return true;
			if (ReferenceEquals(a, null)) return !IsAlive(b);
			if (ReferenceEquals(b, null)) return !IsAlive(a);
			return false;
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public static void Destroy(Object obj)
		{
			Destroy(obj, 0f);
		}

		public static void Destroy(Object obj, float t)
		{
			if (!IsAlive(obj)) return;
			EngineLoop.ScheduleDestroy(obj, Time.time + t);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (go != null) go.transform.root.gameObject.dontDestroyOnLoad = true;
		}

		public static T Instantiate<T>(T original) where T : Object
		{
			return (T)Instantiate((Object)original);
		}

		/// <summary>
		/// A null original fails with a NullReferenceException at MemberwiseClone below. Unity
		/// throws an ArgumentException for a null original.
		/// </summary>
		public static Object Instantiate(Object original)
		{
			if (original is GameObject go) return go.CloneHierarchy(null);
			if (original is Component c)
			{
				GameObject copy = c.gameObject.CloneHierarchy(null);
				int index = c.gameObject.components.IndexOf(c);
				return copy.components[index];
			}
			Object clone = (Object)original.MemberwiseClone();
			clone.instanceId = ++nextInstanceId;
			clone.objectName = original.objectName + "(Clone)";
			return clone;
		}

		internal static Object CloneFields(Object original)
		{
			Object clone = (Object)original.MemberwiseClone();
			clone.instanceId = ++nextInstanceId;
			return clone;
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			return (T)FindObjectOfType(typeof(T));
		}

		public static Object FindObjectOfType(Type type)
		{
			return FindObjectsOfType(type).FirstOrDefault();
		}

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			return FindObjectsOfType(typeof(T)).Cast<T>().ToArray();
		}

		public static Object[] FindObjectsOfType(Type type)
		{
			List<Object> found = new List<Object>();
			foreach (GameObject go in EngineLoop.gameObjects.ToArray())
			{
				if (go.destroyed || !go.activeInHierarchy) continue;
				if (type.IsInstanceOfType(go)) found.Add(go);
				foreach (Component c in go.components)
				{
					if (type.IsInstanceOfType(c) && !c.destroyed && (!(c is Behaviour b) || b.enabled)) found.Add(c);
				}
			}
			return found.ToArray();
		}
	}
}
