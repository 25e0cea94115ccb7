using System;
using UnityEngine;

/// <summary>
/// One task in the tasks window: its title and price in stars, and its button. A task whose
/// construction timer runs shows the time left instead of the price; the button then goes on with
/// the task or speeds it up.
/// </summary>
public class TaskPopUpOneRow : MonoBehaviour
{
	public CandyLabel title;
	public CandyLabel stars;
	public GameObject starsPlace;
	public TextTimer timer;
	public GameObject timerPlace;
	public GGButton doButton;
	public GameObject doneMark;

	[NonSerialized]
	public UTweenManager tween;
	[NonSerialized]
	public Action<SerTask, TimerInfo> onDoClick;

	private SerTask task;
	private TimerInfo timerInfo;

	private void Awake()
	{
		if (doButton != null)
		{
			doButton.signalOnClick.AddListener(onButtonClick);
		}
		if (timer != null)
		{
			timer.signalTimeIsUp.AddListener(onTimeIsUp);
		}
	}

	public void createRow(SerTask taskInfo)
	{
		task = taskInfo;
		timerInfo = TaskManager.Instance.getTaskTimer(task);
		if (title != null)
		{
			title.text = Translation._(task.title);
		}
		if (stars != null)
		{
			stars.text = task.stars.ToString();
		}
		bool hasTimer = timerInfo != null;
		NGUITools.SetActive(starsPlace, !hasTimer);
		NGUITools.SetActive(timerPlace, hasTimer);
		NGUITools.SetActive(doneMark, false);
		if (hasTimer && timer != null)
		{
			timer.setTimeEnd(timerInfo.finishedAtTime);
		}
	}

	private void onTimeIsUp()
	{
		if (timerInfo != null)
		{
			TaskManager.Instance.refreshTimerInfo(timerInfo);
		}
	}

	private void onButtonClick()
	{
		if (task != null && onDoClick != null)
		{
			onDoClick(task, timerInfo);
		}
	}

	/// <summary>
	/// A task that is no longer active is shown done, without its button, until removeTask.
	/// </summary>
	public void prepareToRemove()
	{
		NGUITools.SetActive(doneMark, true);
		if (doButton != null)
		{
			doButton.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Shrinks the row away, then takes it out of the list and calls back.
	/// </summary>
	public void removeTask(Action callback)
	{
		CallbackVoid remove = () =>
		{
			NGUITools.Destroy(gameObject);
			if (callback != null)
			{
				callback();
			}
		};
		if (tween == null)
		{
			remove();
			return;
		}
		UTweenable node = NGUITools.AddMissingComponent<UTweenable>(gameObject);
		tween.runAction(node, UTweenAction.ScaleTo(0.3f, 0f).then(UTweenAction.CallFunc(remove)));
	}

	public void showArriveAnimation()
	{
		playArriveAnimation(gameObject, tween);
	}

	/// <summary>
	/// The row grows from nothing, overshoots a little and settles.
	/// </summary>
	public static void playArriveAnimation(GameObject row, UTweenManager tween)
	{
		if (tween == null)
		{
			return;
		}
		UTweenable node = NGUITools.AddMissingComponent<UTweenable>(row);
		node.setScale(Vector2.zero);
		tween.runAction(node, UTweenAction.ScaleTo(0.25f, 1.1f).then(UTweenAction.ScaleTo(0.15f, 1f)));
	}
}
