// Stand-in for NGUI's UICamera: the event camera of a UI layer, with the last touch position; no input is read.
using System.Collections.Generic;
using UnityEngine;

public class UICamera : MonoBehaviour
{
	public static readonly List<UICamera> list = new List<UICamera>();
	public static Vector3 lastWorldPosition = new Vector3(0f, 0f, 0f);

	public Camera cachedCamera { get { return GetComponent<Camera>(); } }

	void OnEnable()
	{
		if (!list.Contains(this)) list.Add(this);
	}

	void OnDisable()
	{
		list.Remove(this);
	}
}
