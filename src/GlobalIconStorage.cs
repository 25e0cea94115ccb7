using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The icons and prefabs that screens look up by name: coin and life icons, board extensions and
/// sale buttons. Set up in the scene or prefab that holds it; Instance creates an empty one when
/// none is loaded, so every lookup then finds nothing.
/// </summary>
public class GlobalIconStorage : MonoBehaviour
{
	[Serializable]
	public class IconStorage
	{
		public List<Sprite> icons = new List<Sprite>();

		public Sprite getIcon(string name)
		{
			return icons.Find(icon => icon != null && icon.name == name);
		}
	}

	[Serializable]
	public class PrefabStorage
	{
		public List<GameObject> prefabs = new List<GameObject>();

		public GameObject getExtensionPrefabObject(string name)
		{
			return prefabs.Find(prefab => prefab != null && prefab.name == name);
		}
	}

	static GlobalIconStorage instance;

	public IconStorage coinsStorage = new IconStorage();
	public IconStorage livesStorage = new IconStorage();
	public PrefabStorage extensions = new PrefabStorage();
	public PrefabStorage saleButtons = new PrefabStorage();

	public static GlobalIconStorage Instance
	{
		get
		{
			if (instance == null)
			{
				GameObject go = new GameObject("GlobalIconStorage");
				DontDestroyOnLoad(go);
				instance = go.AddComponent<GlobalIconStorage>();
			}
			return instance;
		}
	}

	void Awake()
	{
		if (instance == null) instance = this;
	}

	void OnDestroy()
	{
		if (instance == this) instance = null;
	}
}
