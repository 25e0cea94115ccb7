// Stand-in for the DragonBones runtime's parsed data: DragonBonesData, ArmatureData, bones, slots, skins, displays, textures, animations.
using System.Collections.Generic;

namespace DragonBones
{
	public class DragonBonesData : BaseObject
	{
		public string name;
		public string version;
		public uint frameRate;
		public readonly List<string> armatureNames = new List<string>();
		public readonly Dictionary<string, ArmatureData> armatures = new Dictionary<string, ArmatureData>();
		// Mesh records: at a mesh's offset intArray holds vertex count, triangle count, float offset, weight offset (-1: none), then the triangle indices; floatArray holds the vertices, then the uvs.
		public short[] intArray;
		public float[] floatArray;

		public void AddArmature(ArmatureData value)
		{
			value.parent = this;
			// A repeated name replaces the earlier armature here and is listed twice; DragonBones
			// keeps the first one and rejects the duplicate.
			armatures[value.name] = value;
			armatureNames.Add(value.name);
		}
	}

	public class CanvasData : BaseObject
	{
		public float x, y, width, height;
	}

	public class ArmatureData : BaseObject
	{
		public string name;
		public uint frameRate;
		public float scale = 1f;
		public CanvasData canvas;
		public DragonBonesData parent;
		public SkinData defaultSkin;
		public AnimationData defaultAnimation;
		public readonly List<string> animationNames = new List<string>();
		public readonly List<BoneData> sortedBones = new List<BoneData>();
		public readonly List<SlotData> sortedSlots = new List<SlotData>();
		public readonly Dictionary<string, BoneData> bones = new Dictionary<string, BoneData>();
		public readonly Dictionary<string, SlotData> slots = new Dictionary<string, SlotData>();
		public readonly Dictionary<string, ConstraintData> constraints = new Dictionary<string, ConstraintData>();
		public readonly Dictionary<string, SkinData> skins = new Dictionary<string, SkinData>();
		public readonly Dictionary<string, AnimationData> animations = new Dictionary<string, AnimationData>();

		public BoneData GetBone(string boneName)
		{
			BoneData value;
			return boneName != null && bones.TryGetValue(boneName, out value) ? value : null;
		}

		public AnimationData GetAnimation(string animationName)
		{
			AnimationData value;
			return animationName != null && animations.TryGetValue(animationName, out value) ? value : null;
		}
	}

	public class BoneData : BaseObject
	{
		public string name;
		public float length;
		public BoneData parent;
		public readonly Transform transform = new Transform();
	}

	public class SlotData : BaseObject
	{
		public string name;
		public int displayIndex;
		public int zOrder;
		public BoneData parent;
		public readonly ColorTransform color = new ColorTransform();
	}

	public class ConstraintData : BaseObject
	{
	}

	public class SkinData : BaseObject
	{
		public string name;
		public ArmatureData parent;
		public readonly Dictionary<string, List<DisplayData>> displays = new Dictionary<string, List<DisplayData>>();

		public void AddDisplay(string slotName, DisplayData value)
		{
			if (!displays.ContainsKey(slotName)) {
				displays[slotName] = new List<DisplayData>();
			}
			if (value != null) {
				value.parent = this;
			}
			displays[slotName].Add(value);
		}

		public List<DisplayData> GetDisplays(string slotName)
		{
			List<DisplayData> value;
			return displays.TryGetValue(slotName, out value) ? value : null;
		}
	}

	public class DisplayData : BaseObject
	{
		public DisplayType type;
		public string name;
		public string path;
		public SkinData parent;
		public readonly Transform transform = new Transform();
	}

	public class ImageDisplayData : DisplayData
	{
		public readonly Point pivot = new Point(0.5f, 0.5f);
		public TextureData texture;
	}

	public class WeightData : BaseObject
	{
		public int offset;
		public readonly List<BoneData> bones = new List<BoneData>();
	}

	public class MeshDisplayData : DisplayData
	{
		public int offset;
		public WeightData weight;
		public TextureData texture;
	}

	public class TextureData : BaseObject
	{
		public bool rotated;
		public Rectangle frame;
		public readonly Rectangle region = new Rectangle();
	}

	public class AnimationData : BaseObject
	{
		public string name;
		public uint frameCount;
		public uint frameRate;
		public int playTimes = 1;
		public float fadeInTime;
		// Seconds: frameCount / frameRate.
		public float duration;
		public ArmatureData parent;
	}
}
