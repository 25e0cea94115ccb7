// Stand-in for NGUI's NGUITools: the helpers the game uses to add, find and destroy GameObjects and components of the engine stand-in, and to play a UI sound.
using System.Collections.Generic;
using UnityEngine;

public static class NGUITools
{
	static AudioSource mSoundSource;

	// An instance of the prefab under the parent, at the parent's origin and on its layer.
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = Object.Instantiate(prefab);
		if (go != null && parent != null)
		{
			Transform t = go.transform;
			t.SetParent(parent.transform, false);
			t.localPosition = new Vector3(0f, 0f, 0f);
			t.localRotation = Quaternion.identity;
			go.layer = parent.layer;
		}
		return go;
	}

	public static T AddMissingComponent<T>(this GameObject go) where T : Component
	{
		T comp = go.GetComponent<T>();
		if (comp == null) comp = go.AddComponent<T>();
		return comp;
	}

	public static void SetActive(GameObject go, bool state)
	{
		if (go != null) go.SetActive(state);
	}

	// A GameObject leaves its parent at once, though the engine destroys it at the end of the frame.
	public static void Destroy(Object obj)
	{
		if (obj == null) return;
		GameObject go = obj as GameObject;
		if (go != null) go.transform.SetParent(null);
		Object.Destroy(obj);
	}

	public static void DestroyChildren(Transform t)
	{
		List<Transform> children = new List<Transform>();
		foreach (Transform child in t) children.Add(child);
		foreach (Transform child in children) Destroy(child.gameObject);
	}

	// The topmost GameObject above this one.
	public static GameObject GetRoot(GameObject go)
	{
		Transform t = go.transform;
		while (t.parent != null) t = t.parent;
		return t.gameObject;
	}

	// Tells every widget and panel at or below the object that its parent changed.
	public static void MarkParentAsChanged(GameObject go)
	{
		foreach (UIRect rect in go.GetComponentsInChildren<UIRect>()) rect.ParentHasChanged();
	}

	// The camera of the UI camera that sits on the layer, else the main camera.
	public static Camera FindCameraForLayer(int layer)
	{
		foreach (UICamera ui in UICamera.list)
		{
			if (ui.gameObject.layer == layer && ui.cachedCamera != null) return ui.cachedCamera;
		}
		return Camera.main;
	}

	// Plays the clip on one shared AudioSource; nothing is heard.
	public static AudioSource PlaySound(AudioClip clip, float volume = 1f, float pitch = 1f)
	{
		if (clip == null || volume <= 0.01f) return null;
		if (mSoundSource == null)
		{
			GameObject go = new GameObject("NGUI Sound");
			Object.DontDestroyOnLoad(go);
			mSoundSource = go.AddComponent<AudioSource>();
		}
		mSoundSource.clip = clip;
		mSoundSource.Play();
		return mSoundSource;
	}
}
