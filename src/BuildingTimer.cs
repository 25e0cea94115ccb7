using UnityEngine;

/// <summary>
/// The construction timer shown over a state group while a task's timer runs: the time left, and
/// once it is up a mark that the work can go on. A tap hands the timer to TaskManager, which goes
/// on with the task or offers to speed it up for coins.
/// </summary>
public class BuildingTimer : MonoBehaviour
{
	public TextTimer timeLeft;
	public GGButton button;
	public GameObject finishedMark;

	private TimerInfo info;

	void Awake()
	{
		if (button != null)
		{
			button.signalOnClick.AddListener(onClick);
		}
		if (timeLeft != null)
		{
			timeLeft.signalTimeIsUp.AddListener(onTimeIsUp);
		}
	}

	public void show(TimerInfo timer_info, Vector3 screen_position)
	{
		info = timer_info;
		transform.position = screen_position;
		if (timeLeft != null)
		{
			timeLeft.setTimeEnd(info.finishedAtTime);
		}
		updateFinished();
	}

	void onTimeIsUp()
	{
		if (info != null)
		{
			TaskManager.Instance.refreshTimerInfo(info);
		}
		updateFinished();
	}

	void updateFinished()
	{
		if (finishedMark != null)
		{
			finishedMark.SetActive(info != null && info.finished);
		}
	}

	void onClick()
	{
		if (info != null)
		{
			TaskManager.Instance.onTimerClick(info);
			updateFinished();
		}
	}
}
