using System.Collections;
using UnityEngine;

/// <summary>
/// Waits the given number of seconds, reporting the share of the time that has passed.
/// </summary>
public class WaitLoadingTask : LoadingTask
{
	private readonly float _seconds;

	public WaitLoadingTask(float seconds)
	{
		_seconds = seconds;
	}

	public override void start(CallbackPercents percents, CallbackVoid done)
	{
		EachSecond.startCoroutine(wait(orIgnore(percents), orIgnore(done)));
	}

	private IEnumerator wait(CallbackPercents percents, CallbackVoid done)
	{
		float startTime = Time.time;
		percents(0);
		while (Time.time - startTime < _seconds)
		{
			yield return null;
			percents(Mathf.Min(100, (int)((Time.time - startTime) / _seconds * 100f)));
		}
		percents(100);
		done();
	}
}
