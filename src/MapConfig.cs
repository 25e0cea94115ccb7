/*
 * Scene-persistent singleton holding lookup tables for click sounds, particle prefabs, map sprites
 * and task sprites, each read from a prefab's dictionary builder by a ConfigViewer, plus the hero
 * prefab dictionary. Awake calls init, which loads the tables once; getValue then answers by
 * string key with a default fallback.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Serialization;

public class MapConfig : MonoBehaviour {

	public static MapConfig Instance;

	[NonSerialized]
	public PrefabDictionaryGameObject heroes;

	public ConfigSprite tasks = new ConfigSprite();
	
	public ConfigAudioClip clickSounds = new ConfigAudioClip();
	
	public ConfigGameObject particleSystems = new ConfigGameObject();
	
	public ConfigSprite mapSprites = new ConfigSprite();
	
	private bool inited;
	private void Awake() {
		// Only the first MapConfig becomes Instance and survives scene loads; a later one still
		// loads its own tables.
		if (Instance == null) {
			Instance = this;
			DontDestroyOnLoad (this);
		}
		init ();
	}

	public void init() {
		// The guard makes repeated init calls harmless; heroes keeps a value already assigned and
		// is otherwise taken from MapConfig_Heroes on this object.
		if(inited) return;
		inited = true;
		clickSounds.load();
		particleSystems.load();
		mapSprites.load();
		tasks.load();
		if (heroes==null)
			heroes = GetComponent<MapConfig_Heroes>().heroes;
	}
	
	public class ConfigViewer<PrefabType, DictionaryType, ValueType> where PrefabType : PrefabDictionaryBuilder<DictionaryType, ValueType> where DictionaryType : PrefabDictionary<string, ValueType> {
		public GameObject prefab;
		public ValueType defaultValue;

		private Dictionary<string, ValueType> dic;

		/// <summary>
		/// load must run first, as dic is null until then; a null or unknown key returns
		/// defaultValue.
		/// </summary>
		public ValueType getValue(string key) {
			if (key == null) return defaultValue;
			if (dic.ContainsKey (key)) {
				ValueType sp = dic [key];
				return sp;
			} else {
				return defaultValue;
			}
		}
		public void load() {
			PrefabType prefab_holder = prefab.GetComponent<PrefabType>();
			// A prefab lacking the expected builder type gets an empty table, so every lookup
			// yields defaultValue.
			if (prefab_holder == null) {
				dic = new Dictionary<string, ValueType>();
				Debug.LogError("Wrong dictionary type MapConfig");
			} else {
				dic = prefab_holder.dictionary.dictionary;
			}
		}
	}
	
	[Serializable]
	public class ConfigAudioClip : ConfigViewer<PrefabDictionaryBuilder_AudioClip, PrefabDictionaryAudioClip, AudioClip> {
		
	}

	
	[Serializable]
	public class ConfigSprite : ConfigViewer<PrefabDictionaryBuilder_Sprite, PrefabDictionarySprite, Sprite>{
		
	}
	
	[Serializable]
	public class ConfigGameObject : ConfigViewer<PrefabDictionaryBuilder_GameObject, PrefabDictionaryGameObject, GameObject> {}
}
