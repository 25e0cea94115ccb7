using System.Collections;
using UnityEngine;

/// <summary>
/// Lives on its own GameObject that survives scene loads: runs coroutines and delays for static code,
/// raises signalEachSecond once a second, and forwards the application's pause and resume.
/// </summary>
public class EachSecond : MonoBehaviour
{
	private static EachSecond _instance;

	public readonly SignalVoid signalEachSecond = new SignalVoid();
	public readonly SignalVoid signalOnPause = new SignalVoid();
	public readonly SignalVoid signalOnResume = new SignalVoid();

	/// <summary>
	/// Time.time of the last tick; the next comes one second after it.
	/// </summary>
	private float _last_tick_time;

	public static EachSecond Instance
	{
		get
		{
			if (_instance == null)
			{
				var go = new GameObject("EachSecond");
				DontDestroyOnLoad(go);
				_instance = go.AddComponent<EachSecond>();
			}
			return _instance;
		}
	}

	void Awake()
	{
		_last_tick_time = Time.time;
	}

	void Update()
	{
		// Catches up one tick per frame at most, so a long frame does not fire a burst of ticks.
		if (Time.time - _last_tick_time >= 1f)
		{
			_last_tick_time += Mathf.Floor(Time.time - _last_tick_time);
			signalEachSecond.Invoke();
		}
	}

	void OnApplicationPause(bool paused)
	{
		if (paused)
			signalOnPause.Invoke();
		else
			signalOnResume.Invoke();
	}

	void OnDestroy()
	{
		if (_instance == this)
			_instance = null;
	}

	public static void startCoroutine(IEnumerator routine)
	{
		Instance.StartCoroutine(routine);
	}

	/// <summary>
	/// Calls back on the next frame, e.g. once new widgets have their positions.
	/// </summary>
	public static void onNextFrame(CallbackVoid callback)
	{
		Instance.StartCoroutine(nextFrame(callback));
	}

	public static void waitSeconds(float seconds, CallbackVoid callback)
	{
		Instance.StartCoroutine(delay(seconds, callback));
	}

	/// <summary>
	/// Runs the delay on the given object, so it is dropped if that object is destroyed or disabled first.
	/// </summary>
	public static void waitSecondsInObject(MonoBehaviour owner, float seconds, CallbackVoid callback)
	{
		owner.StartCoroutine(delay(seconds, callback));
	}

	private static IEnumerator nextFrame(CallbackVoid callback)
	{
		yield return null;
		if (callback != null)
			callback();
	}

	private static IEnumerator delay(float seconds, CallbackVoid callback)
	{
		yield return new WaitForSeconds(seconds);
		if (callback != null)
			callback();
	}
}
