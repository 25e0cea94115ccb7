/*
 * Builds the linked IsoBacking's combined mesh once, at Start.
 */
using UnityEngine;

public class IsoBackingDebugger : MonoBehaviour {

    public IsoBacking backing;
    void Start () {
        backing.finishBaking();
	}
}
