using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Scripting;
using UCore.DeveloperTools.CustomDictionaries;

namespace DragonBones.Unity
{
/// The DragonBones file, also a Unity asset.
/// Attach this to a GameObject that needs DragonBones animation.
public class DragonBonesFile : MonoBehaviour {
	public const string ASSET_LABEL = "DragonBonesFile";
	[HideInInspector, SerializeField] public Parsers.DragonBonesDataUnity dragonBonesUnity;
	[SerializeField]
	public string armatureId; // The Unity inspector will serialize
	/// This is an internal function.
	/// Please use dragonBonesData to read the data.
	[NonSerialized] DragonBonesData privateDragonBonesData;

	/// This is an internal function.
	/// Please use armatureData to read the data.
	[NonSerialized] ArmatureData privateDragonBonesArmature;

	/// This is an internal function.
	/// Please use texture to read the data.
	[NonSerialized] Texture2D privateTexture;

	[SerializeField] public PrefabDictionarySprite sprites = new PrefabDictionarySprite(); // A variable for storing Sprites

	/// <summary>
	/// Parsed lazily on first access; a parse failure is logged and leaves the cache null, so the
	/// next access tries parsing again.
	/// </summary>
	public DragonBonesData dragonBonesData{
		get {
			if (privateDragonBonesData == null) {
				try {
					privateDragonBonesData = dragonBonesUnity.readDragonBonesData ();
				} catch (Exception e) {
					Debug.LogException (e);
				}
			}
			return privateDragonBonesData;
		}
	}
	/// <summary>
	/// Cached only once found; a missing armature id logs a warning on every access until the data
	/// contains it.
	/// </summary>
	public ArmatureData armatureData {
		get {
			if (privateDragonBonesArmature == null) {
				var dragonBonesData = this.dragonBonesData;
				if (dragonBonesData != null && armatureId != null) {
					if (dragonBonesData.armatures.ContainsKey (armatureId)) {
						privateDragonBonesArmature = dragonBonesData.armatures [armatureId];
					} else {
						Debug.LogWarning ("Armature missing " + armatureId);
					}
				}
			}
			return privateDragonBonesArmature;
		}
	}
	/// <summary>
	/// Never returns null, and an empty list means no armature was resolved.
	/// </summary>
	public List<string> getAnimationsIds () {
		var armatureData = this.armatureData;
		if (armatureData != null) {
			return armatureData.animationNames;
		} else {
			return new List<string> ();
		}
	}

	public Texture2D texture {
		// Get the texture of the first available sprite
		get {
		// Takes the texture of the first non-null sprite in dictionary order, which assumes all
		// sprites share one atlas texture.
		if(privateTexture == null && sprites.dictionary.Count >= 1){
                foreach(var sprite in sprites.dictionary.Values){
                    if(sprite != null){
				    privateTexture = sprite.texture;
                        break;
                    }
                }
            }
			return privateTexture;
		}
	}
}
}
