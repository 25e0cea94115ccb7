using System;
using UnityEngine;

[Serializable]
public class DragonBonesClip {
	[SerializeField]
	private string internalClipName = string.Empty;

	public DragonBonesFile parentFile;

	public float minPause;
	public float maxPause;

	/// <summary>
	/// An empty stored name is reported as null, so callers only need a null check.
	/// </summary>
	public string clipName {
		get {
			if (string.IsNullOrEmpty(internalClipName))
				return null;
			else
				return internalClipName;
		}
	}
}
