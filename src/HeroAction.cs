using System.Collections;
using System.Collections.Generic;

/// <summary>
/// One step of what a hero does (walk somewhere, play an animation, say a dialog). A hero runs one
/// at a time; it ends once, through finish, with success or not, or by cancel.
/// </summary>
public abstract class HeroAction
{
	protected Hero3D hero;
	private CallbackSuccess onFinish;
	private bool running;
	private readonly List<UnityEngine.Coroutine> timers = new List<UnityEngine.Coroutine>();

	public bool isRunning
	{
		get { return running; }
	}

	public void start(Hero3D owner, CallbackSuccess callback)
	{
		hero = owner;
		onFinish = callback;
		running = true;
		onStart();
	}

	protected abstract void onStart();

	/// <summary>
	/// Stops what the action is doing; its callback gets false. Whatever the stopped work reports
	/// while stopping is ignored.
	/// </summary>
	public void cancel()
	{
		if (!running)
		{
			return;
		}
		running = false;
		stopTimer();
		onCancel();
		callBack(false);
	}

	protected virtual void onCancel()
	{
	}

	protected void finish(bool success)
	{
		if (!running)
		{
			return;
		}
		running = false;
		stopTimer();
		callBack(success);
	}

	private void callBack(bool success)
	{
		CallbackSuccess callback = onFinish;
		onFinish = null;
		if (callback != null)
		{
			callback(success);
		}
	}

	/// <summary>
	/// Calls back after the given seconds on the hero's clock, unless the action ends before.
	/// </summary>
	protected void wait(float seconds, CallbackVoid callback)
	{
		timers.Add(hero.StartCoroutine(waitRoutine(seconds, callback)));
	}

	private IEnumerator waitRoutine(float seconds, CallbackVoid callback)
	{
		yield return new UnityEngine.WaitForSeconds(seconds);
		if (running)
		{
			callback();
		}
	}

	private void stopTimer()
	{
		if (hero != null)
		{
			foreach (UnityEngine.Coroutine timer in timers)
			{
				if (timer != null)
				{
					hero.StopCoroutine(timer);
				}
			}
		}
		timers.Clear();
	}
}
