using System;
using UnityEngine;

/// <summary>
/// A prefab and the placeholder widget it is put under: create instantiates the prefab as a
/// child of the placeholder and returns the component the caller wants from it (null when there
/// is no prefab).
/// </summary>
[Serializable]
public class ChildPrefab
{
	public UIWidget parent;
	public GameObject prefab;

	public ChildPrefab(UIWidget parent, GameObject prefab)
	{
		this.parent = parent;
		this.prefab = prefab;
	}

	public T create<T>() where T : Component
	{
		if (prefab == null) return null;
		GameObject child = NGUITools.AddChild(parent != null ? parent.gameObject : null, prefab);
		return child != null ? child.GetComponent<T>() : null;
	}
}
