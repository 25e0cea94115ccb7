using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Runs a coroutine that gets the percents callback; the task is done when the coroutine ends. The
/// coroutine runs on the given behaviour (and stops with it), or through EachSecond when there is
/// none or its object is inactive.
/// </summary>
public class LoadingTaskCoroutineSimple : LoadingTask
{
	private readonly Func<CallbackPercents, IEnumerator> _coroutine;
	private readonly MonoBehaviour _owner;

	public LoadingTaskCoroutineSimple(Func<CallbackPercents, IEnumerator> coroutine, MonoBehaviour owner)
	{
		_coroutine = coroutine;
		_owner = owner;
	}

	public override void start(CallbackPercents percents, CallbackVoid done)
	{
		IEnumerator routine = run(orIgnore(percents), orIgnore(done));
		if (_owner != null && _owner.gameObject.activeInHierarchy)
			_owner.StartCoroutine(routine);
		else
			EachSecond.startCoroutine(routine);
	}

	private IEnumerator run(CallbackPercents percents, CallbackVoid done)
	{
		percents(0);
		yield return _coroutine(percents);
		percents(100);
		done();
	}
}
