/*
 * On Start, plays the sibling UIDragonBones clip once or endlessly, as playMode says, only if the
 * component exists and its clip passes DragonBonesClip.isValid.
 */
using UnityEngine;

[AddComponentMenu("UI/DragonBones Autoplay")]

public class UIDragonBonesAutoplay : MonoBehaviour {
	public Mode playMode = Mode.PlayOnce;
	public enum Mode {
		PlayOnce = 1, PlayInfinite = 2
	}

	void Start () { // Use this for initialization
		var uiDragonBones = GetComponent<UIDragonBones> ();
		if(uiDragonBones != null){
			if(DragonBonesClip.isValid(uiDragonBones.clip)){
				if (playMode == Mode.PlayOnce) {
					uiDragonBones.playCurrentClip (1);

				} else if (playMode == Mode.PlayInfinite) {
					uiDragonBones.playInfiniteCurrentClip ();
				}
			}
		}
	}
}
