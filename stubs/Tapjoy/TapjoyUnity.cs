// Stand-in for the Tapjoy SDK's Unity bindings: the binding install and the scene hooks take the calls; no native Tapjoy code exists.
using System;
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
		// There is no Android runtime to bind to, so installing does nothing.
		public static void Install()
		{
		}
	}

	// The SDK's view of the engine's scenes: the game fills in the getters, and reports scene events to the hooks below.
	public static class UnityDependency
	{
		public static Func<int> sceneCount;
		public static Func<UnityCompat.SceneCompat> GetActiveScene;
		public static Func<int, UnityCompat.SceneCompat> GetSceneAt;
		public static Func<object, string> ToJson;

		public static void OnActiveSceneChanged(UnityCompat.SceneCompat oldScene, UnityCompat.SceneCompat newScene)
		{
		}

		public static void OnSceneLoaded(UnityCompat.SceneCompat scene, int mode)
		{
		}

		public static void OnSceneUnloaded(UnityCompat.SceneCompat scene)
		{
		}
	}
}
