/*
 * A serializable reference to one named animation inside a DragonBonesFile, with pause bounds.
 * Duration lookup and the validity check both read the file's lazily loaded armature data.
 */
using System;
using UnityEngine;

namespace DragonBones.Unity
{
	[Serializable]
	public class DragonBonesClip {
		[SerializeField]
		string internalClipName = string.Empty;
		public DragonBonesFile parentFile;

		public float minPause;
		public float maxPause;

		/// gets the duration of this clip
		public float getDuration () {
			if (parentFile) {
				var armatureData = parentFile.armatureData;
				if (armatureData != null && clipName != null) {
					AnimationData animationData;
					armatureData.animations.TryGetValue (clipName, out animationData);
					if (animationData != null) {
						return animationData.duration;
					}
				}
			}
			// -1 means there is no file, no armature data, no clip name or no animation with that
			// name.
			return -1;
		}

		/// which clip it is, null if invalid
		public string clipName {
			get {
				if (string.IsNullOrEmpty (internalClipName))
					return null;
				return internalClipName;
			}
		}

		/// prepare it for playback
		public void warmUp () {
			// Reading both properties runs the file's lazy loaders, so later lookups hit cached
			// data.
			if (parentFile) {
				var armatureData =  parentFile.armatureData;
				var dragonBonesData = parentFile.dragonBonesData;
			}
		}

		public static bool isValid (DragonBonesClip clip) {
			return clip != null 
	            && clip.parentFile != null 
		        && clip.parentFile.armatureData != null 
		        && clip.parentFile.dragonBonesData != null
		        && !string.IsNullOrEmpty (clip.clipName);
		}
	}

}
