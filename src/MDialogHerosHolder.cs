/*
 * Scene-persistent singleton that resolves hero ids to MDialogHero components from the prefab map
 * it loads in Start.
 */
using System.Collections.Generic;
using UnityEngine;

public class MDialogHerosHolder : MonoBehaviour {
	public GameObject heroesMap;
	private Dictionary<string, GameObject> cache = new Dictionary<string, GameObject>();
	private readonly Dictionary<string, MDialogHero> heroes = new Dictionary<string , MDialogHero>();

	public static MDialogHerosHolder Instance;

	/// <summary>
	/// Results are memoized per id, including null for ids absent from the map, so later calls skip
	/// the lookup.
	/// </summary>
	public MDialogHero getHero(string id) {
		if (!heroes.ContainsKey(id)) {
			MDialogHero hero = null;
			if (cache.ContainsKey(id)) {
				GameObject prefab = cache[id];
				hero = prefab.GetComponent<MDialogHero>();
			}
			heroes[id] = hero;
		}
		return heroes[id];
	}

	// Use this for initialization
	void Start () {
		Instance = this;
		cache = heroesMap.GetComponent<PrefabDictionaryBuilder_GameObject>().dictionary.dictionary;
		DontDestroyOnLoad(gameObject);
	}
}
