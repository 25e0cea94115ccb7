using UnityEngine;

/// <summary>
/// Shows on a label the time left until an end time (milliseconds since the epoch), refreshed each
/// second, and raises signalTimeIsUp once when it runs out.
/// </summary>
public class TextTimer : MonoBehaviour
{
	/// <summary>
	/// The label to write to; the one on the same object when not set.
	/// </summary>
	public UILabel label;

	public readonly SignalVoid signalTimeIsUp = new SignalVoid();

	private long _time_end;
	private bool _time_is_up_sent;

	void Awake()
	{
		if (label == null)
			label = GetComponent<UILabel>();
	}

	void OnEnable()
	{
		EachSecond.Instance.signalEachSecond.AddListener(updateTimer);
		updateTimer();
	}

	void OnDisable()
	{
		EachSecond.Instance.signalEachSecond.RemoveListener(updateTimer);
	}

	public void setTimeEnd(long timeEnd)
	{
		_time_end = timeEnd;
		_time_is_up_sent = false;
		updateTimer();
	}

	private void updateTimer()
	{
		if (_time_end == 0L)
			return;

		long time_left = _time_end - TimeUtilsMS.Now;
		if (time_left < 0L)
			time_left = 0L;

		if (label != null)
			label.text = TimeFormatMS.millisecondsToTime(time_left, false);

		if (time_left == 0L && !_time_is_up_sent)
		{
			_time_is_up_sent = true;
			signalTimeIsUp.Invoke();
		}
	}
}
