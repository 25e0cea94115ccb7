// Stand-in for the Unity engine's MonoBehaviour: a script component; the engine loop calls its Awake/OnEnable/Start/Update/LateUpdate/OnDisable/OnDestroy by name and runs its coroutines and Invoke timers.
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

		public bool useGUILayout { get; set; } = true;

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			return EngineLoop.StartCoroutine(this, routine);
		}

		public Coroutine StartCoroutine(string methodName)
		{
			return EngineLoop.StartCoroutine(this, EngineLoop.CallMessage(this, methodName, null) as IEnumerator);
		}

		public void StopCoroutine(Coroutine routine)
		{
			EngineLoop.StopCoroutine(this, routine, null);
		}

		public void StopCoroutine(IEnumerator routine)
		{
			EngineLoop.StopCoroutine(this, null, routine);
		}

		public void StopAllCoroutines()
		{
			EngineLoop.StopCoroutines(this);
		}

		public void Invoke(string methodName, float time)
		{
			EngineLoop.AddInvoke(this, methodName, time, -1f);
		}

		public void InvokeRepeating(string methodName, float time, float repeatRate)
		{
			EngineLoop.AddInvoke(this, methodName, time, repeatRate);
		}

		public void CancelInvoke()
		{
			EngineLoop.CancelInvokes(this, null);
		}

		public void CancelInvoke(string methodName)
		{
			EngineLoop.CancelInvokes(this, methodName);
		}

		public bool IsInvoking()
		{
			return EngineLoop.IsInvoking(this, null);
		}

		public bool IsInvoking(string methodName)
		{
			return EngineLoop.IsInvoking(this, methodName);
		}

		public static void print(object message)
		{
			Debug.Log(message);
		}
	}
}
