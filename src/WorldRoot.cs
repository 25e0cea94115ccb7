/*
 * Inspector container for scene references and a file name.
 */
using UnityEngine;

public class WorldRoot : MonoBehaviour {
    public GameObject spritesDictionary;
    public Transform tracksRoot;
    public Transform cameraRoot;
    public string saveToFile = string.Empty;

}
