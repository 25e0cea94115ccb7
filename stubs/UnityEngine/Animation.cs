// Stand-in for the Unity engine's Animator and AnimationCurve: the Animator keeps its parameters and the state last played (nothing animates); the curve evaluates its keys by cubic Hermite interpolation.
using System.Collections.Generic;

namespace UnityEngine
{
	public struct AnimatorStateInfo
	{
		internal int hash;
		internal float time;

		public int fullPathHash => hash;
	}

	public class Animator : Behaviour
	{
		readonly Dictionary<int, float> floats = new Dictionary<int, float>();
		readonly HashSet<int> triggers = new HashSet<int>();
		AnimatorStateInfo current;

		// FNV-1a over the UTF-16 code units: stable across runs and processes.
		public static int StringToHash(string name)
		{
			unchecked
			{
				uint hash = 2166136261;
				foreach (char c in name)
				{
					hash ^= c;
					hash *= 16777619;
				}
				return (int)hash;
			}
		}

		public void SetFloat(string name, float value) => floats[StringToHash(name)] = value;
		public void SetTrigger(int id) => triggers.Add(id);

		/// <summary>
		/// Only records the hash and normalized time and ignores the layer; nothing plays, where
		/// Unity starts the state on that layer.
		/// </summary>
		public void Play(int stateNameHash, int layer = -1, float normalizedTime = 0f)
		{
			current = new AnimatorStateInfo { hash = stateNameHash, time = normalizedTime };
		}

		/// <summary>
		/// Returns the state from the last Play call for any layerIndex; Unity keeps one state per
		/// layer.
		/// </summary>
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			return current;
		}
	}

	public struct Keyframe
	{
		public float time { get; set; }
		public float value { get; set; }
		public float inTangent { get; set; }
		public float outTangent { get; set; }

		public Keyframe(float time, float value, float inTangent, float outTangent)
		{
			this.time = time;
			this.value = value;
			this.inTangent = inTangent;
			this.outTangent = outTangent;
		}
	}

	public class AnimationCurve
	{
		readonly List<Keyframe> keyList = new List<Keyframe>();

		public AnimationCurve(params Keyframe[] keys)
		{
			keyList.AddRange(keys);
			keyList.Sort((a, b) => a.time.CompareTo(b.time));
		}

		public float Evaluate(float time)
		{
			if (keyList.Count == 0) return 0f;
			if (time <= keyList[0].time) return keyList[0].value;
			Keyframe last = keyList[keyList.Count - 1];
			if (time >= last.time) return last.value;
			int i = 1;
			while (keyList[i].time < time) i++;
			Keyframe k0 = keyList[i - 1], k1 = keyList[i];
			float dt = k1.time - k0.time;
			float s = (time - k0.time) / dt;
			float s2 = s * s, s3 = s2 * s;
			return (2f * s3 - 3f * s2 + 1f) * k0.value + (s3 - 2f * s2 + s) * k0.outTangent * dt
				+ (-2f * s3 + 3f * s2) * k1.value + (s3 - s2) * k1.inTangent * dt;
		}
	}
}
