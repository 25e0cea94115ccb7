// Stand-in for the Unity engine's GameObject: keeps its components and its active state; the children live on its Transform.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool dontDestroyOnLoad;
		bool active = true;

		public int layer { get; set; }
		/// <summary>
		/// Accepts any string. Unity throws when the tag is not defined in its tag list. CompareTag
		/// here only compares strings, where Unity reports the undefined tag as an error.
		/// </summary>
		public string tag { get; set; } = "Untagged";

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name)
		{
			this.name = name;
			Transform t = new Transform();
			t.go = this;
			components.Add(t);
			EngineLoop.gameObjects.Add(this);
		}

		public Transform transform => (Transform)components[0];
		public GameObject gameObject => this;
		public bool activeSelf => active;

		public bool activeInHierarchy
		{
			get
			{
				if (!active || destroyed) return false;
				Transform parent = transform.parent;
				return ReferenceEquals(parent, null) || parent.gameObject.activeInHierarchy;
			}
		}

		public void SetActive(bool value)
		{
			if (active == value || destroyed) return;
			active = value;
			EngineLoop.RefreshHierarchy(this);
		}

		public bool CompareTag(string tag)
		{
			return this.tag == tag;
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type type)
		{
			foreach (RequireComponent req in type.GetCustomAttributes<RequireComponent>(true))
			{
				if (req.m_Type0 != null && GetComponent(req.m_Type0) == null) AddComponent(req.m_Type0);
			}
			Component c = (Component)Activator.CreateInstance(type, true);
			c.go = this;
			components.Add(c);
			EngineLoop.Refresh(c);
			return c;
		}

		public T AddMissingComponent<T>() where T : Component
		{
			T c = GetComponent<T>();
			return c != null ? c : AddComponent<T>();
		}

		public T GetComponent<T>()
		{
			return (T)(object)GetComponent(typeof(T));
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in components)
			{
				if (type.IsInstanceOfType(c)) return c;
			}
			return null;
		}

		public T[] GetComponents<T>()
		{
			List<T> found = new List<T>();
			foreach (Component c in components)
			{
				if (c is T t) found.Add(t);
			}
			return found.ToArray();
		}

		public T GetComponentInChildren<T>(bool includeInactive = false)
		{
			if (!includeInactive && !activeInHierarchy) return default;
			T own = GetComponent<T>();
			if (own != null) return own;
			foreach (Transform child in transform.children)
			{
				T found = child.gameObject.GetComponentInChildren<T>(includeInactive);
				if (found != null) return found;
			}
			return default;
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			List<T> found = new List<T>();
			GetComponentsInChildren(includeInactive, found);
			return found.ToArray();
		}

		public void GetComponentsInChildren<T>(bool includeInactive, List<T> result)
		{
			if (!includeInactive && !activeInHierarchy) return;
			result.AddRange(GetComponents<T>());
			foreach (Transform child in transform.children) child.gameObject.GetComponentsInChildren(includeInactive, result);
		}

		public T GetComponentInParent<T>()
		{
			for (Transform t = transform; !ReferenceEquals(t, null); t = t.parent)
			{
				if (!t.gameObject.activeInHierarchy) continue;
				T found = t.gameObject.GetComponent<T>();
				if (found != null) return found;
			}
			return default;
		}

		internal GameObject CloneHierarchy(Transform parent)
		{
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			List<GameObject> created = new List<GameObject>();
			GameObject copy = CopyInto(parent, map, created);
			copy.name = name + "(Clone)";
			foreach (GameObject go in created)
			{
				foreach (Component c in go.components) RemapFields(c, map);
			}
			EngineLoop.RefreshHierarchy(copy);
			return copy;
		}

		GameObject CopyInto(Transform parent, Dictionary<Object, Object> map, List<GameObject> created)
		{
			GameObject copy = new GameObject(name);
			copy.active = active;
			copy.layer = layer;
			copy.tag = tag;
			map[this] = copy;
			created.Add(copy);
			Transform t = transform, ct = copy.transform;
			map[t] = ct;
			ct.localPosition = t.localPosition;
			ct.localRotation = t.localRotation;
			ct.localScale = t.localScale;
			if (!ReferenceEquals(parent, null)) ct.SetParent(parent, false);
			for (int i = 1; i < components.Count; i++)
			{
				// MemberwiseClone copies every field shallowly, so the clone shares lists with the
				// original and keeps private non-[SerializeField] values. Unity's Instantiate
				// copies only serialized fields and gives lists their own copies.
				Component c = (Component)CloneFields(components[i]);
				c.go = copy;
				c.ResetEngineState();
				copy.components.Add(c);
				map[components[i]] = c;
			}
			foreach (Transform child in t.children.ToArray()) child.gameObject.CopyInto(ct, map, created);
			return copy;
		}

		static void RemapFields(Component c, Dictionary<Object, Object> map)
		{
			for (Type type = c.GetType(); type != null && type != typeof(Component); type = type.BaseType)
			{
				if (type.Assembly == typeof(Object).Assembly && type.Namespace == "UnityEngine") continue;
				foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					// Only fields declared with a UnityEngine.Object type are remapped. Unity also
					// remaps references inside serialized arrays and lists.
					if (f.IsInitOnly || !typeof(Object).IsAssignableFrom(f.FieldType)) continue;
					if (f.GetValue(c) is Object value && map.TryGetValue(value, out Object replacement)) f.SetValue(c, replacement);
				}
			}
		}
	}
}
