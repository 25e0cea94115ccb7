using UnityEngine;
using UnityEngine.SceneManagement;

#pragma warning disable 0168
#pragma warning disable 0219
#pragma warning disable 0414

namespace TapjoyUnity.Internal
{
  // Prepares the Tapjoy plugin in any Scene of the game.
  public sealed class TapjoyUnityInit : MonoBehaviour
  {
    private static bool initialized = false;

    private void Awake ()
    {
      // The static flag makes this setup run once per process, even when the component appears in
      // several scenes and Awake runs again.
      if (!initialized)
      {
        initialized = true;
        
        // Call this first so the bindings are available to use
        ApiBindingAndroid.Install();

        // These go first because they have order constraints and self-
        // initialize the fields that allow these controls to function.
        SceneManager.activeSceneChanged += (oldScene, newScene) => UnityDependency.OnActiveSceneChanged (Wrap (oldScene), Wrap (newScene));
        SceneManager.sceneLoaded += (scene, mode) => UnityDependency.OnSceneLoaded (Wrap (scene), (int) mode);
        SceneManager.sceneUnloaded += scene => UnityDependency.OnSceneUnloaded (Wrap (scene));

        UnityDependency.sceneCount = () => SceneManager.sceneCount;
        UnityDependency.GetActiveScene = () => Wrap (SceneManager.GetActiveScene ());
        UnityDependency.GetSceneAt = (index) => Wrap (SceneManager.GetSceneAt (index));

        UnityDependency.ToJson = JsonUtility.ToJson;
      }
    }

    // Creates a dependency-compatible SceneCompat instance to bridge a
    // UnityEngine.Scene with TJPlacement.
    private static UnityCompat.SceneCompat Wrap (Scene scene)
    {
      return new UnityCompat.SceneCompat (
        @object: scene,
        isValid: scene.IsValid (),
        buildIndex: scene.buildIndex,
        name: scene.name,
        path: scene.path
      );
    }
  }
}
