// Stand-in for the Unity engine's Animator and AnimationCurve: the Animator keeps its parameters and the state last played (nothing animates); the curve evaluates its keys by cubic Hermite interpolation.
using System.Collections.Generic;

namespace UnityEngine
{
	public struct AnimatorStateInfo
	{
		internal int hash;
		internal float time;

		public int fullPathHash => hash;
		public int shortNameHash => hash;
		public float normalizedTime => time;
		public float length => 0f;

		public bool IsName(string name)
		{
			return Animator.StringToHash(name) == hash;
		}
	}

	public class Animator : Behaviour
	{
		readonly Dictionary<int, float> floats = new Dictionary<int, float>();
		readonly Dictionary<int, int> ints = new Dictionary<int, int>();
		readonly Dictionary<int, bool> bools = new Dictionary<int, bool>();
		readonly HashSet<int> triggers = new HashSet<int>();
		AnimatorStateInfo current;

		public float speed { get; set; } = 1f;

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
		public void SetFloat(int id, float value) => floats[id] = value;
		public float GetFloat(string name) => GetFloat(StringToHash(name));
		public float GetFloat(int id) => floats.TryGetValue(id, out float v) ? v : 0f;
		public void SetInteger(string name, int value) => ints[StringToHash(name)] = value;
		public void SetInteger(int id, int value) => ints[id] = value;
		public int GetInteger(string name) => GetInteger(StringToHash(name));
		public int GetInteger(int id) => ints.TryGetValue(id, out int v) ? v : 0;
		public void SetBool(string name, bool value) => bools[StringToHash(name)] = value;
		public void SetBool(int id, bool value) => bools[id] = value;
		public bool GetBool(string name) => GetBool(StringToHash(name));
		public bool GetBool(int id) => bools.TryGetValue(id, out bool v) && v;
		public void SetTrigger(string name) => triggers.Add(StringToHash(name));
		public void SetTrigger(int id) => triggers.Add(id);
		public void ResetTrigger(string name) => triggers.Remove(StringToHash(name));
		public void ResetTrigger(int id) => triggers.Remove(id);

		public void Play(string stateName, int layer = -1, float normalizedTime = 0f)
		{
			Play(StringToHash(stateName), layer, normalizedTime);
		}

		public void Play(int stateNameHash, int layer = -1, float normalizedTime = 0f)
		{
			current = new AnimatorStateInfo { hash = stateNameHash, time = normalizedTime };
		}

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

		public Keyframe(float time, float value) : this(time, value, 0f, 0f)
		{
		}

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
			this.keys = keys;
		}

		public Keyframe[] keys
		{
			get { return keyList.ToArray(); }
			set
			{
				keyList.Clear();
				keyList.AddRange(value);
				keyList.Sort((a, b) => a.time.CompareTo(b.time));
			}
		}

		public int length => keyList.Count;

		public Keyframe this[int index] => keyList[index];

		public int AddKey(float time, float value)
		{
			keyList.Add(new Keyframe(time, value));
			keyList.Sort((a, b) => a.time.CompareTo(b.time));
			return keyList.FindIndex(k => k.time == time);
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
