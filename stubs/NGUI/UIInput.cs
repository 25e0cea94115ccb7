// Stand-in for NGUI's UIInput: a text field that holds its value; no keyboard is read.
using UnityEngine;

public class UIInput : MonoBehaviour
{
	string mValue = "";

	public string value
	{
		get { return mValue; }
		set { mValue = value ?? ""; }
	}
}
