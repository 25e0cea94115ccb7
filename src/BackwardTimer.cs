/*
 * Counts down to an absolute end time in milliseconds and redraws a label on each tick of a shared
 * once-per-second signal while the component is enabled. startTimer stores the end time and
 * redraws at once. An end time of zero counts as unset and skips all updates.
 */
using UnityEngine;

public class BackwardTimer : MonoBehaviour {

	public CandyLabel timerLabel;

	private long endTime;
    private bool isTimeUpCalled;

    public readonly SignalVoid signalOnTimeUp = new SignalVoid();

    private void OnEnable()  
    {
       EachSecond.Instance.signalEachSecond.AddListener(updateTimer);
    }

	private void OnDisable()  
    {
		EachSecond.Instance.signalEachSecond.RemoveListener(updateTimer);
	}

	public void startTimer(long end_time)
	{	
		this.endTime = end_time;
        this.isTimeUpCalled = false;
        this.updateTimer();
	}

	public bool isSet()
	{
		return (endTime != 0L);
	}

	private void updateTimer()
	{	
		if (!timerLabel || endTime == 0L)
		{
			return;
		}

		long time_left = endTime - TimeUtilsMS.Now;

        if (time_left <= 0L)
        {
            // Once the time runs out, the label is held at zero, and the flag makes signalOnTimeUp
            // fire only once per startTimer call.
            if (!this.isTimeUpCalled)
            {
                this.isTimeUpCalled = true;
                this.signalOnTimeUp.Invoke();
            }

            time_left = 0;
        }
		timerLabel.text = TaskManager.millisecondsToGameTime(time_left);
	}
   
}
