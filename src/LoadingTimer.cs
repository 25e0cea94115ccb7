using System.Collections;
using UnityEngine;

/// <summary>
/// Spreads long loading work over frames: the loader asks isTimeForPause as it goes and, when the
/// frame's budget is used up, yields getPauseBreak to go on in the next frame.
/// </summary>
public static class LoadingTimer
{
	/// <summary>
	/// Loading logs its timings in a development build.
	/// </summary>
	public static readonly bool SHOW_LOADING_PROFILING = Debug.isDebugBuild;

	/// <summary>
	/// Work per frame before a pause, in seconds: about a frame at 30 fps.
	/// </summary>
	private const float Frame_Budget = 1f / 30f;

	private static float _work_started = -1f;

	public static bool isTimeForPause()
	{
		if (_work_started < 0f)
			_work_started = Time.realtimeSinceStartup;
		return Time.realtimeSinceStartup - _work_started >= Frame_Budget;
	}

	/// <summary>
	/// Yielded from a coroutine: waits one frame, and the budget restarts when the work resumes.
	/// </summary>
	public static IEnumerator getPauseBreak()
	{
		yield return null;
		_work_started = Time.realtimeSinceStartup;
	}
}
