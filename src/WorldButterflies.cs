/*
 * Keeps a random number of butterflies, from 1 to 3 and fixed at construction, on visible bush and
 * flower objects. Spawning fills free spots in random order until that number is reached; a spot
 * is free when no butterfly's _occupied_spot refers to it. Giving directions hands each butterfly
 * the first entry of a freshly shuffled free-spot list, or null when none is left.
 */
using System.Collections.Generic;
using UnityEngine;

//Бабочки, logic controller, spawns butterflies

public class WorldButterflies {
	private readonly WorldHerosController _world_heroes_controller;
	private readonly GameObject _prefab;
	private const string BUTTERFLY_ID = "Butterfly";
	private const int MAX_NUMBER_OF_BUTTERFLIES = 3;
	private readonly int _must_be_butterflies;
	private readonly List<ButterflyController> _butterflies;


	public WorldButterflies(WorldHerosController world_heroes_controller) {
		_world_heroes_controller = world_heroes_controller;
		_butterflies = new List<ButterflyController>();
		
		_prefab = butterflyPrefab();
		_must_be_butterflies = randomButterfliesNumber();
	}
	
	//Заспавнить бабочек, если бабочек нехватает
	public void spawnButterfliesIfNecessary() {
		if (!enoughButterflies()) {
			instantiateButterflies();
		}
	}
	
	//Отдать указания бабочкам
	public void giveDirectionsToButterflies() {
		foreach (ButterflyController butterfly in _butterflies) {
			butterfly.takeDirection(getFreeSpot());
		}
	}

	//Уничтожить всех бабочек, если вдруг нет цветов
	public void destroyButterflies() {
		// Destroys each GameObject and returns true so that every entry is removed from the list.
		_butterflies.RemoveAll(butterfly => {
			Object.Destroy(butterfly.gameObject);
			return true;
		});
	}
	
//private
	private List<SerObject> freeSpots() {
		List<SerObject> all_spots = allSpotsForButterflies();
		all_spots.RemoveAll(spot => {
			return !isFreeSpot(spot);
		});
		URandom.shuffleArray(all_spots);
		return all_spots;
	}
	
	private bool isFreeSpot(SerObject spot) {
		foreach (ButterflyController butterflie in _butterflies) {
			// Compares references, so only the same SerObject instance counts as occupied.
			if (butterflie._occupied_spot == spot) {
				return false;
			}
		}
		return true;
	}
	
	private List<SerObject> allSpotsForButterflies() {
		List<SerObject> result = new List<SerObject>();
		var dict = _world_heroes_controller.getVisibleActionObjects();
		if (dict.ContainsKey(ClickActionCategory.Bush)) {
			result.AddRange(dict[ClickActionCategory.Bush]);	
		}
		if (dict.ContainsKey(ClickActionCategory.Flowers)) {
			result.AddRange(dict[ClickActionCategory.Flowers]);	
		}
		
		return result;
	}
	
	private void instantiateButterflies() {
		List<SerObject> all_spots = freeSpots();

		foreach (SerObject ser_object in all_spots) {
			spawnButterfly(ser_object);
			// Stops as soon as the count is reached; with fewer free spots than needed, fewer
			// butterflies appear until a later call.
			if (enoughButterflies()) return;
		}
	}

	private void spawnButterfly(SerObject ser_object) {
		// Without a prefab nothing spawns, so later calls keep trying.
		if (_prefab == null) return;
		GameObject sprite_holder = GameObject.Instantiate(_prefab);
		ButterflyController butterfly = sprite_holder.GetComponent<ButterflyController>();
		_butterflies.Add(butterfly);
		butterfly._iso_transform.Position = ser_object.objectTransform.Position;
		butterfly._occupied_spot = ser_object;
		AnimatorStateInfo info = butterfly._animator.GetCurrentAnimatorStateInfo(0);
		// Starts the current animation at a random normalized time so the butterflies do not flap
		// in sync.
		butterfly._animator.Play(info.fullPathHash, -1, Random.Range(0, 1f));
	}
	
	private bool enoughButterflies() {
		return _butterflies.Count >= _must_be_butterflies;
	}
	
	private GameObject butterflyPrefab() {
		PrefabDictionaryGameObject dict = MapConfig.Instance.heroes;
		if (!dict.dictionary.ContainsKey(BUTTERFLY_ID)) {
			Debug.LogError("Butterfly id is wrong");
			return null;
		}
		return dict.dictionary[BUTTERFLY_ID];
	}
	
	private int randomButterfliesNumber() {
		// Random.Range with ints excludes the upper bound, so the result is 1, 2 or 3.
		return Random.Range(1, MAX_NUMBER_OF_BUTTERFLIES + 1);
	}
	
	private SerObject getFreeSpot() {
		List<SerObject> all_spots = freeSpots();
		// Null when every visible spot is occupied or no spot is visible.
		if (all_spots == null || all_spots.Count == 0) return null;
		return all_spots[0];
	}
}
