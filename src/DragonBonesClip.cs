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

	/// <summary>
	/// The animation's length in seconds, or -1 when the file, its armature data or the named
	/// animation is missing.
	/// </summary>
	public float getDuration() {
		if (parentFile && parentFile.armatureData != null && clipName != null) {
			DragonBones.AnimationData animationData;
			if (parentFile.armatureData.animations.TryGetValue(clipName, out animationData))
				return animationData.duration;
		}
		return -1;
	}

	/// <summary>
	/// Reads the file's data now (parsing it once), so the first play does not.
	/// </summary>
	public void warmUp() {
		if (parentFile) {
			var armatureData = parentFile.armatureData;
		}
	}

	/// <summary>
	/// Requires both parsed data objects, which may trigger parsing through the DragonBonesFile
	/// getters.
	/// </summary>
	public static bool isValid(DragonBonesClip clip) {
		return clip != null
			&& clip.parentFile != null
			&& clip.parentFile.armatureData != null
			&& clip.parentFile.dragonBonesData != null
			&& !string.IsNullOrEmpty(clip.clipName);
	}
}
