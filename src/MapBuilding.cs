/*
 * Plain component carrying a building type and id; id starts at -1.
 */
using UnityEngine;


public class MapBuilding : MonoBehaviour {
	public MapBuildingType type;
	public int id = -1;
}
