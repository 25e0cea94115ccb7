/*
 * Texture data holding a Unity atlas texture and a scale multiplier.
 */
using UnityEngine;
using UnityEngine.Rendering;

namespace DragonBones
{
    class UITextureData : TextureData {
		public Texture2D atlasTexture = null;
		public float scale = 1.0f;
	}
}
