/*
 * Data component holding a dialog's id and its phrases, one per game object.
 */
using System.Collections.Generic;
using UnityEngine;

[DisallowMultipleComponent]
public class MDialog : MonoBehaviour {
	public string id;
	public List<MDialogPhrase> phrases = new List<MDialogPhrase>();
}
