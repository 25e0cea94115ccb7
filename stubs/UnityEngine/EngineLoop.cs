// Stand-in for the Unity engine player's main loop: the host drives frames; this calls the script methods by name, runs coroutines and carries out Destroy at the end of the frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static class EngineLoop
	{
		internal static readonly List<GameObject> gameObjects = new List<GameObject>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<KeyValuePair<Object, float>> pendingDestroys = new List<KeyValuePair<Object, float>>();
		static readonly Dictionary<(Type, string), MethodInfo> methodCache = new Dictionary<(Type, string), MethodInfo>();
		static string persistentDataPath = "";

		public static string ResourcesPath { get; set; } = "";

		public static string PersistentDataPath
		{
			get { return persistentDataPath; }
			set
			{
				persistentDataPath = value;
				PlayerPrefs.Unload();
			}
		}

		/// <summary>
		/// Each frame runs pending Start calls, then Update, then resumes due coroutines, then
		/// LateUpdate, then carries out due destroys; FixedUpdate and rendering, which Unity's loop
		/// also has, are not run here.
		/// </summary>
		public static void RunFrame(float deltaTime = 1f / 60f)
		{
			Time.Advance(deltaTime);
			foreach (MonoBehaviour b in Behaviours())
			{
				if (b.running && !b.started && !b.destroyed)
				{
					b.started = true;
					Call(b, "Start");
				}
			}
			foreach (MonoBehaviour b in Behaviours())
			{
				if (b.running && b.started && !b.destroyed) Call(b, "Update");
			}
			RunCoroutines(false);
			foreach (MonoBehaviour b in Behaviours())
			{
				if (b.running && b.started && !b.destroyed) Call(b, "LateUpdate");
			}
			RunCoroutines(true);
			RunDestroys();
		}

		public static void Reset()
		{
			foreach (GameObject go in gameObjects.ToArray())
			{
				if (!go.destroyed && ReferenceEquals(go.transform.parent, null)) DestroyNow(go);
			}
			gameObjects.Clear();
			coroutines.Clear();
			pendingDestroys.Clear();
			SceneManager.ResetState();
			Time.ResetTime();
			PlayerPrefs.Unload();
		}

		static List<MonoBehaviour> Behaviours()
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject go in gameObjects.ToArray())
			{
				foreach (Component c in go.components)
				{
					if (c is MonoBehaviour b) list.Add(b);
				}
			}
			return list;
		}

		static MethodInfo FindMethod(Type type, string name)
		{
			if (methodCache.TryGetValue((type, name), out MethodInfo found)) return found;
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition && (found == null || m.GetParameters().Length == 0)) found = m;
				}
				if (found != null) break;
			}
			methodCache[(type, name)] = found;
			return found;
		}

		static void Call(MonoBehaviour b, string name)
		{
			MethodInfo m = FindMethod(b.GetType(), name);
			if (m == null || m.GetParameters().Length != 0) return;
			if (Invoke(b, m, null) is IEnumerator routine) StartCoroutine(b, routine);
		}

		static object Invoke(MonoBehaviour b, MethodInfo m, object[] args)
		{
			try
			{
				return m.Invoke(b, args);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException ?? e);
				return null;
			}
		}

		internal static void RefreshHierarchy(GameObject go)
		{
			foreach (Component c in go.components.ToArray()) Refresh(c);
			foreach (Transform child in go.transform.children.ToArray()) RefreshHierarchy(child.gameObject);
		}

		internal static void Refresh(Component c)
		{
			if (!(c is MonoBehaviour b) || b.destroyed) return;
			bool hierarchyActive = b.gameObject.activeInHierarchy;
			if (hierarchyActive && !b.awakened)
			{
				b.awakened = true;
				Call(b, "Awake");
				if (b.destroyed) return;
				hierarchyActive = b.gameObject.activeInHierarchy;
			}
			bool shouldRun = hierarchyActive && b.enabled;
			if (shouldRun && !b.running)
			{
				b.running = true;
				Call(b, "OnEnable");
			}
			else if (!shouldRun && b.running)
			{
				b.running = false;
				if (!hierarchyActive) StopCoroutines(b);
				Call(b, "OnDisable");
			}
		}

		internal static void ScheduleDestroy(Object obj, float time)
		{
			pendingDestroys.Add(new KeyValuePair<Object, float>(obj, time));
		}

		static void RunDestroys()
		{
			for (int pass = 0; pass < 100 && pendingDestroys.Count > 0; pass++)
			{
				List<KeyValuePair<Object, float>> due = pendingDestroys.FindAll(p => p.Value <= Time.time);
				if (due.Count == 0) break;
				pendingDestroys.RemoveAll(p => due.Contains(p));
				foreach (KeyValuePair<Object, float> p in due)
				{
					if (!p.Key.destroyed) DestroyNow(p.Key);
				}
			}
		}

		internal static void DestroyNow(Object obj)
		{
			// A Transform takes its whole GameObject with it here, where Unity refuses to destroy
			// a Transform and logs an error; an object that is neither a GameObject nor a
			// Component is only marked destroyed.
			if (obj is GameObject go) DestroyGameObject(go);
			else if (obj is Transform t) DestroyGameObject(t.gameObject);
			else if (obj is Component c) DestroyComponent(c);
			else obj.destroyed = true;
		}

		static void DestroyGameObject(GameObject go)
		{
			if (go.destroyed) return;
			foreach (Component c in go.components.ToArray())
			{
				if (c is MonoBehaviour b && b.running)
				{
					b.running = false;
					Call(b, "OnDisable");
				}
			}
			foreach (Transform child in go.transform.children.ToArray()) DestroyGameObject(child.gameObject);
			for (int i = go.components.Count - 1; i >= 1; i--) DestroyComponent(go.components[i]);
			go.transform.parent?.children.Remove(go.transform);
			go.transform.destroyed = true;
			go.destroyed = true;
			gameObjects.Remove(go);
		}

		static void DestroyComponent(Component c)
		{
			if (c.destroyed) return;
			if (c is MonoBehaviour b)
			{
				if (b.running)
				{
					b.running = false;
					Call(b, "OnDisable");
				}
				StopCoroutines(b);
				if (b.awakened) Call(b, "OnDestroy");
			}
			c.gameObject.components.Remove(c);
			c.destroyed = true;
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			if (routine == null) return null;
			if (owner.destroyed || !owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine(owner, routine);
			coroutines.Add(co);
			Step(co);
			return co;
		}

		internal static void StopCoroutine(MonoBehaviour owner, Coroutine co, IEnumerator routine)
		{
			foreach (Coroutine c in coroutines.ToArray())
			{
				if (c.owner == owner && (c == co || routine != null && c.routine == routine)) Finish(c);
			}
		}

		internal static void StopCoroutines(MonoBehaviour owner)
		{
			foreach (Coroutine c in coroutines.ToArray())
			{
				if (ReferenceEquals(c.owner, owner)) Finish(c);
			}
		}

		static void Finish(Coroutine co)
		{
			co.done = true;
			coroutines.Remove(co);
		}

		static void Step(Coroutine co)
		{
			while (!co.done)
			{
				IEnumerator top = co.stack.Peek();
				bool moved;
				try
				{
					moved = top.MoveNext();
				}
				catch (Exception e)
				{
					Debug.LogException(e);
					Finish(co);
					return;
				}
				if (co.done) return;
				if (!moved)
				{
					co.stack.Pop();
					if (co.stack.Count == 0) Finish(co);
					continue;
				}
				object current = top.Current;
				if (current is IEnumerator inner && !(current is CustomYieldInstruction))
				{
					co.stack.Push(inner);
					continue;
				}
				co.waitingFor = current;
				co.yieldFrame = Time.frameCount;
				co.yieldTime = Time.time;
				return;
			}
		}

		static bool IsReady(Coroutine co, bool endOfFrame)
		{
			object w = co.waitingFor;
			// A coroutine never resumes in the frame it yielded, and the end-of-frame pass resumes
			// none; Unity resumes WaitForEndOfFrame waiters at that point.
			if (endOfFrame || Time.frameCount <= co.yieldFrame) return false;
			switch (w)
			{
				case WaitForSeconds s: return Time.time >= co.yieldTime + s.seconds;
				case Coroutine other: return other.done;
				case AsyncOperation op: return op.isDone;
				case CustomYieldInstruction custom: return !custom.keepWaiting;
				default: return true;
			}
		}

		static void RunCoroutines(bool endOfFrame)
		{
			foreach (Coroutine co in coroutines.ToArray())
			{
				if (co.done) continue;
				if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy)
				{
					Finish(co);
					continue;
				}
				if (IsReady(co, endOfFrame)) Step(co);
			}
		}
	}
}
