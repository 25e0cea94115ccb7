// Stand-in for the Tapjoy SDK's Unity bindings: the binding install and the scene hooks keep their bookkeeping; no native Tapjoy code exists.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace TapjoyUnity
{
	public class TapjoyRuntimeCallbacks : MonoBehaviour
	{
		public virtual string GetFyberUserId()
		{
			return string.Empty;
		}
	}
}

namespace TapjoyUnity.Internal
{
	public static class ApiBindingAndroid
	{
		public static bool installed { get; private set; }

		// There is no Android runtime to bind to, so installing only marks the bindings as set up.
		public static void Install()
		{
			installed = true;
		}
	}

	// The SDK's view of the engine's scenes: the game fills in the getters, and reports scene events to the hooks below.
	public static class UnityDependency
	{
		public static Func<int> sceneCount;
		public static Func<UnityCompat.SceneCompat> GetActiveScene;
		public static Func<int, UnityCompat.SceneCompat> GetSceneAt;
		public static Func<object, string> ToJson;

		public static UnityCompat.SceneCompat activeScene { get; private set; }
		public static readonly List<UnityCompat.SceneCompat> loadedScenes = new List<UnityCompat.SceneCompat>();

		public static void OnActiveSceneChanged(UnityCompat.SceneCompat oldScene, UnityCompat.SceneCompat newScene)
		{
			activeScene = newScene;
		}

		public static void OnSceneLoaded(UnityCompat.SceneCompat scene, int mode)
		{
			// Mode 0 (single) replaces every loaded scene; 1 (additive) adds to them.
			if (mode == 0) loadedScenes.Clear();
			loadedScenes.Add(scene);
		}

		public static void OnSceneUnloaded(UnityCompat.SceneCompat scene)
		{
			loadedScenes.Remove(scene);
		}
	}
}
