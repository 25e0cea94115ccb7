/*
 * Component holding a DragonBones JSON export, an armature id and the sprites its displays name.
 * Parsed data is built on first read and cached in non-serialized fields. A parse failure is
 * logged and leaves the cache empty, so each later read tries again. armatureData picks the
 * armature by id from that data, and texture takes the atlas of the first non-null sprite.
 */
using System;
using System.Collections.Generic;
using DragonBones;
using UnityEngine;

public class DragonBonesFile : MonoBehaviour {
	public const string ASSET_LABEL = "DragonBonesFile";

	[HideInInspector, SerializeField]
	public string dragonBonesJson;
	[SerializeField]
	public string armatureId;

	[NonSerialized]
	private DragonBonesData privateDragonBonesData;
	[NonSerialized]
	private ArmatureData privateDragonBonesArmature;
	[NonSerialized]
	private Texture2D privateTexture;

	[SerializeField]
	public PrefabDictionarySprite sprites = new PrefabDictionarySprite();

	public DragonBonesData dragonBonesData {
		get {
			if (privateDragonBonesData == null) {
				try {
					privateDragonBonesData = DragonBonesParser.loadDragonBonesDataFromJSON(dragonBonesJson, 1f);
				} catch (System.Exception ex) {
					Debug.LogException(ex);
				}
			}
			return privateDragonBonesData;
		}
	}

	public ArmatureData armatureData {
		get {
			if (privateDragonBonesArmature == null) {
				DragonBonesData data = dragonBonesData;
				if (data != null && armatureId != null) {
					// A missing id logs a warning on every read, since nothing is cached.
					if (data.armatures.ContainsKey(armatureId))
						privateDragonBonesArmature = data.armatures[armatureId];
					else
						Debug.LogWarning("Armature missing " + armatureId);
				}
			}
			return privateDragonBonesArmature;
		}
	}

	public List<string> getAnimationsIds() {
		ArmatureData data = this.armatureData;
		if (data != null)
			return data.animationNames;
		return new List<string>();
	}

	public Texture2D texture {
		get {
			if (!privateTexture && sprites.dictionary.Count > 0) {
				foreach (Sprite sp in sprites.dictionary.Values) {
					if (sp) {
						privateTexture = sp.texture;
						break;
					}
				}
			}
			return privateTexture;
		}
	}
}
