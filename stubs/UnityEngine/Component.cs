// Stand-in for the Unity engine's Component and Behaviour: a part of a GameObject, with the lookups that go through it and the enabled switch.
namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject go;

		public GameObject gameObject => go;
		public Transform transform => go?.transform;

		public override string name
		{
			get { return ReferenceEquals(go, null) ? base.name : go.name; }
			set { if (ReferenceEquals(go, null)) base.name = value; else go.name = value; }
		}

		internal virtual void ResetEngineState()
		{
		}

		public bool CompareTag(string tag) => go.CompareTag(tag);
		public T GetComponent<T>() => go.GetComponent<T>();
		public T GetComponentInChildren<T>(bool includeInactive = false) => go.GetComponentInChildren<T>(includeInactive);
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) => go.GetComponentsInChildren<T>(includeInactive);
		public T GetComponentInParent<T>() => go.GetComponentInParent<T>();
	}

	public class Behaviour : Component
	{
		bool enabledFlag = true;

		public bool enabled
		{
			get { return enabledFlag; }
			set
			{
				if (enabledFlag == value) return;
				enabledFlag = value;
				if (!ReferenceEquals(go, null)) EngineLoop.Refresh(this);
			}
		}

		public bool isActiveAndEnabled => enabledFlag && !ReferenceEquals(go, null) && go.activeInHierarchy;
	}
}
