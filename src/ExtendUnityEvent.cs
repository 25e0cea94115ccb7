/*
 * Makes one UnityEvent re-raise another whenever it is invoked.
 */
using UnityEngine.Events;

public static class ExtendUnityEvent {
    public static void AddListener (this UnityEvent ev, UnityEvent other) {
        ev.AddListener(()=> other.Invoke());
    }
}
