// Stand-in for the DragonBones runtime's data parsers: ObjectDataParser turns the deserialized DragonBones JSON (armatures with bones, slots, skins and displays, animations with durations) into DragonBonesData; keyframe timelines and IK are not read.
using System;
using System.Collections.Generic;

namespace DragonBones
{
	public abstract class DataParser
	{
		public abstract DragonBonesData ParseDragonBonesData(object rawData, float scale = 1f);
	}

	public class ObjectDataParser : DataParser
	{
		private List<short> _intArray;
		private List<float> _floatArray;

		private static float Number(Dictionary<string, object> raw, string key, float defaultValue)
		{
			object value;
			return raw != null && raw.TryGetValue(key, out value) && value != null ? Convert.ToSingle(value) : defaultValue;
		}

		private static string Text(Dictionary<string, object> raw, string key, string defaultValue)
		{
			object value;
			return raw != null && raw.TryGetValue(key, out value) && value != null ? value.ToString() : defaultValue;
		}

		private static Dictionary<string, object> Child(Dictionary<string, object> raw, string key)
		{
			object value;
			return raw.TryGetValue(key, out value) ? value as Dictionary<string, object> : null;
		}

		private static IEnumerable<Dictionary<string, object>> Items(Dictionary<string, object> raw, string key)
		{
			object value;
			if (raw.TryGetValue(key, out value) && value is List<object> list) {
				foreach (object item in list) {
					if (item is Dictionary<string, object> dict) {
						yield return dict;
					}
				}
			}
		}

		private static List<float> Numbers(Dictionary<string, object> raw, string key)
		{
			var result = new List<float>();
			object value;
			if (raw.TryGetValue(key, out value) && value is List<object> list) {
				foreach (object item in list) {
					result.Add(Convert.ToSingle(item));
				}
			}
			return result;
		}

		// "transform": x, y, skX, skY (degrees), scX, scY.
		private static void ParseTransform(Dictionary<string, object> raw, Transform transform, float scale)
		{
			transform.x = Number(raw, "x", 0f) * scale;
			transform.y = Number(raw, "y", 0f) * scale;
			transform.rotation = Transform.NormalizeRadian(Number(raw, "skY", 0f) * Transform.DEG_RAD);
			transform.skew = Transform.NormalizeRadian((Number(raw, "skX", 0f) - Number(raw, "skY", 0f)) * Transform.DEG_RAD);
			transform.scaleX = Number(raw, "scX", 1f);
			transform.scaleY = Number(raw, "scY", 1f);
		}

		public override DragonBonesData ParseDragonBonesData(object rawData, float scale = 1f)
		{
			var raw = (Dictionary<string, object>)rawData;
			var data = BaseObject.Create<DragonBonesData>();
			data.name = Text(raw, "name", "");
			data.version = Text(raw, "version", "");
			data.frameRate = (uint)Number(raw, "frameRate", 24f);
			if (data.frameRate == 0) {
				data.frameRate = 24;
			}
			_intArray = new List<short>();
			_floatArray = new List<float>();
			foreach (Dictionary<string, object> rawArmature in Items(raw, "armature")) {
				data.AddArmature(ParseArmature(rawArmature, data, scale));
			}
			data.intArray = _intArray.ToArray();
			data.floatArray = _floatArray.ToArray();
			return data;
		}

		private ArmatureData ParseArmature(Dictionary<string, object> raw, DragonBonesData data, float scale)
		{
			var armature = BaseObject.Create<ArmatureData>();
			armature.name = Text(raw, "name", "");
			armature.frameRate = (uint)Number(raw, "frameRate", data.frameRate);
			if (armature.frameRate == 0) {
				armature.frameRate = data.frameRate;
			}
			armature.scale = scale;
			armature.parent = data;

			Dictionary<string, object> rawCanvas = Child(raw, "canvas");
			if (rawCanvas != null) {
				armature.canvas = BaseObject.Create<CanvasData>();
				armature.canvas.x = Number(rawCanvas, "x", 0f) * scale;
				armature.canvas.y = Number(rawCanvas, "y", 0f) * scale;
				armature.canvas.width = Number(rawCanvas, "width", 0f) * scale;
				armature.canvas.height = Number(rawCanvas, "height", 0f) * scale;
			}

			var parentNames = new Dictionary<BoneData, string>();
			foreach (Dictionary<string, object> rawBone in Items(raw, "bone")) {
				var bone = BaseObject.Create<BoneData>();
				bone.name = Text(rawBone, "name", "");
				bone.length = Number(rawBone, "length", 0f) * scale;
				ParseTransform(Child(rawBone, "transform"), bone.transform, scale);
				armature.bones[bone.name] = bone;
				parentNames[bone] = Text(rawBone, "parent", null);
			}
			foreach (KeyValuePair<BoneData, string> pair in parentNames) {
				pair.Key.parent = armature.GetBone(pair.Value);
			}
			// Parents before children, keeping the file's order otherwise.
			var pending = new List<BoneData>(parentNames.Keys);
			while (pending.Count > 0) {
				int before = pending.Count;
				pending.RemoveAll(bone => {
					if (bone.parent != null && !armature.sortedBones.Contains(bone.parent)) {
						return false;
					}
					armature.sortedBones.Add(bone);
					return true;
				});
				if (pending.Count == before) {
					throw new FormatException("DragonBones armature " + armature.name + " has a bone cycle");
				}
			}

			foreach (Dictionary<string, object> rawSlot in Items(raw, "slot")) {
				var slot = BaseObject.Create<SlotData>();
				slot.name = Text(rawSlot, "name", "");
				slot.parent = armature.GetBone(Text(rawSlot, "parent", ""));
				slot.displayIndex = (int)Number(rawSlot, "displayIndex", 0f);
				slot.zOrder = armature.sortedSlots.Count;
				Dictionary<string, object> rawColor = Child(rawSlot, "color");
				slot.color.alphaMultiplier = Number(rawColor, "aM", 100f) * 0.01f;
				slot.color.redMultiplier = Number(rawColor, "rM", 100f) * 0.01f;
				slot.color.greenMultiplier = Number(rawColor, "gM", 100f) * 0.01f;
				slot.color.blueMultiplier = Number(rawColor, "bM", 100f) * 0.01f;
				armature.slots[slot.name] = slot;
				armature.sortedSlots.Add(slot);
			}

			foreach (Dictionary<string, object> rawSkin in Items(raw, "skin")) {
				var skin = BaseObject.Create<SkinData>();
				skin.name = Text(rawSkin, "name", "");
				if (skin.name == "") {
					skin.name = "default";
				}
				skin.parent = armature;
				foreach (Dictionary<string, object> rawSkinSlot in Items(rawSkin, "slot")) {
					string slotName = Text(rawSkinSlot, "name", "");
					foreach (Dictionary<string, object> rawDisplay in Items(rawSkinSlot, "display")) {
						skin.AddDisplay(slotName, ParseDisplay(rawDisplay, scale));
					}
				}
				armature.skins[skin.name] = skin;
				if (armature.defaultSkin == null || skin.name == "default") {
					armature.defaultSkin = skin;
				}
			}

			foreach (Dictionary<string, object> rawAnimation in Items(raw, "animation")) {
				var animation = BaseObject.Create<AnimationData>();
				animation.name = Text(rawAnimation, "name", "");
				animation.frameRate = armature.frameRate;
				animation.frameCount = (uint)Math.Max(0f, Number(rawAnimation, "duration", 1f));
				animation.duration = (float)animation.frameCount / animation.frameRate;
				animation.playTimes = (int)Number(rawAnimation, "playTimes", 1f);
				animation.fadeInTime = Number(rawAnimation, "fadeInTime", 0f);
				animation.parent = armature;
				armature.animations[animation.name] = animation;
				armature.animationNames.Add(animation.name);
				if (armature.defaultAnimation == null) {
					armature.defaultAnimation = animation;
				}
			}
			return armature;
		}

		private DisplayData ParseDisplay(Dictionary<string, object> raw, float scale)
		{
			DisplayData display;
			switch (Text(raw, "type", "image")) {
				case "mesh":
					var mesh = BaseObject.Create<MeshDisplayData>();
					mesh.type = DisplayType.Mesh;
					ParseMesh(raw, mesh);
					display = mesh;
					break;
				case "armature":
					display = BaseObject.Create<DisplayData>();
					display.type = DisplayType.Armature;
					break;
				case "boundingBox":
					display = BaseObject.Create<DisplayData>();
					display.type = DisplayType.BoundingBox;
					break;
				default:
					var image = BaseObject.Create<ImageDisplayData>();
					image.type = DisplayType.Image;
					Dictionary<string, object> rawPivot = Child(raw, "pivot");
					image.pivot.x = Number(rawPivot, "x", 0.5f);
					image.pivot.y = Number(rawPivot, "y", 0.5f);
					display = image;
					break;
			}
			display.name = Text(raw, "name", "");
			display.path = Text(raw, "path", display.name);
			Dictionary<string, object> rawTransform = Child(raw, "transform");
			ParseTransform(rawTransform, display.transform, scale);
			return display;
		}

		// Unweighted meshes only: vertices are kept unscaled (the slot applies the armature scale).
		private void ParseMesh(Dictionary<string, object> raw, MeshDisplayData mesh)
		{
			List<float> vertices = Numbers(raw, "vertices");
			List<float> uvs = Numbers(raw, "uvs");
			List<float> triangles = Numbers(raw, "triangles");
			mesh.offset = _intArray.Count;
			_intArray.Add((short)(vertices.Count / 2));
			_intArray.Add((short)(triangles.Count / 3));
			_intArray.Add((short)_floatArray.Count);
			_intArray.Add(-1);
			foreach (float index in triangles) {
				_intArray.Add((short)index);
			}
			_floatArray.AddRange(vertices);
			_floatArray.AddRange(uvs);
		}
	}

	// DragonBones binary (DBDT) files are not read by this stand-in; the game loads JSON text.
	public class BinaryDataParser : ObjectDataParser
	{
		public override DragonBonesData ParseDragonBonesData(object rawData, float scale = 1f)
		{
			if (rawData is byte[]) {
				throw new NotSupportedException("binary DragonBones data is not read by this stand-in");
			}
			return base.ParseDragonBonesData(rawData, scale);
		}
	}
}
