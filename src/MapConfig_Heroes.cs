/*
 * Inspector holder for the hero prefab dictionary that MapConfig.init reads.
 */
using UnityEngine;

public class MapConfig_Heroes : MonoBehaviour{
	public PrefabDictionaryGameObject heroes;
}
