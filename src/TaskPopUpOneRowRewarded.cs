using System;
using UnityEngine;

/// <summary>
/// The row of the tasks window that offers a rewarded video; TaskPopUp listens to its button.
/// </summary>
public class TaskPopUpOneRowRewarded : MonoBehaviour
{
	public GGButton buttonWatch;

	[NonSerialized]
	public UTweenManager tween;

	public void showArriveAnimation()
	{
		TaskPopUpOneRow.playArriveAnimation(gameObject, tween);
	}
}
