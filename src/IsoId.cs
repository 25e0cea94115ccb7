/*
 * Plain data component attaching a string objectId to a game object.
 */
using UnityEngine;

public class IsoId : MonoBehaviour {
	public string objectId;
}
