/*
 * Shows the time until the next life, redrawn on each change signal from LifeManager while
 * enabled. Unlimited lives and the normal countdown both format the milliseconds and differ only
 * in the flag passed to the formatter.
 */
using UnityEngine;

public class LivesTimerAutoupdate : MonoBehaviour {
	private string _full_text;
	public UILabel timerLabel;

	void OnEnable () 
	{
		LifeManager.Instance.signalOnTimeToNextChanged.AddListener(updateTimer);
		updateTimer(LifeManager.Instance.timeToNext);
	}

	void OnDisable () 
	{
		LifeManager.Instance.signalOnTimeToNextChanged.RemoveListener(updateTimer);
	}

	void updateTimer (long time_to_next) 
    {
		if (!timerLabel) 
		{
			return;
		}

		string val = null;
		if (LifeManager.Instance.isUnlimitedLives()) 
		{
			val = TimeFormatMS.millisecondsToTime(time_to_next, true);
		} 
		else if (LifeManager.Instance.isFullLife()) 
		{
			// The translated word is looked up on first need and then reused.
			if (this._full_text == null) 
			{
				this._full_text = Translation._("Full");
			}
			val = this._full_text;
		} 
		else 
		{
			val = TimeFormatMS.millisecondsToTime(time_to_next, false);
		}

		timerLabel.text = val;
	}
}
