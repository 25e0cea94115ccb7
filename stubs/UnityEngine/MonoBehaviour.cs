// Stand-in for the Unity engine's MonoBehaviour: a script component; the engine loop calls its Awake/OnEnable/Start/Update/LateUpdate/OnDisable/OnDestroy by name and runs its coroutines.
using System.Collections;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal bool awakened;
		internal bool running;
		internal bool started;

		internal override void ResetEngineState()
		{
			awakened = false;
			running = false;
			started = false;
		}

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			return EngineLoop.StartCoroutine(this, routine);
		}

		public void StopCoroutine(Coroutine routine)
		{
			EngineLoop.StopCoroutine(this, routine, null);
		}

		public void StopAllCoroutines()
		{
			EngineLoop.StopCoroutines(this);
		}
	}
}
