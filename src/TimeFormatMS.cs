/// <summary>
/// Durations in milliseconds as texts for timers.
/// </summary>
public static class TimeFormatMS
{
	/// <summary>
	/// "mm:ss", or "h:mm:ss" when asked for hours or when there is at least an hour. Partial seconds
	/// count as a whole one, so the timer shows 00:00 only when the time is up. For example,
	/// 3909000 gives "1:05:09"; 309000 gives "05:09", or "0:05:09" with hours.
	/// </summary>
	public static string millisecondsToTime(long milliseconds, bool withHours)
	{
		long seconds = milliseconds <= 0 ? 0 : (milliseconds + TimeUtilsMS.MILLIS_IN_SECOND - 1) / TimeUtilsMS.MILLIS_IN_SECOND;
		long hours = seconds / 3600;
		long minutes = seconds / 60 % 60;
		seconds %= 60;
		if (withHours || hours > 0)
			return hours + ":" + minutes.ToString("00") + ":" + seconds.ToString("00");
		return minutes.ToString("00") + ":" + seconds.ToString("00");
	}

	/// <summary>
	/// The duration in its largest whole unit, such as "2h" or "30m"; a duration that is no whole
	/// number of any unit is shown in minutes, rounded up. For example, 86400000 gives "1d" and
	/// 5400000 gives "90m".
	/// </summary>
	public static string formatTimeSingleComponent(long milliseconds)
	{
		if (milliseconds <= 0)
			return "0" + Translation._("m");
		if (milliseconds % TimeUtilsMS.MILLIS_IN_DAY == 0)
			return milliseconds / TimeUtilsMS.MILLIS_IN_DAY + Translation._("d");
		if (milliseconds % TimeUtilsMS.MILLIS_IN_HOUR == 0)
			return milliseconds / TimeUtilsMS.MILLIS_IN_HOUR + Translation._("h");
		if (milliseconds < TimeUtilsMS.MILLIS_IN_MINUTE && milliseconds % TimeUtilsMS.MILLIS_IN_SECOND == 0)
			return milliseconds / TimeUtilsMS.MILLIS_IN_SECOND + Translation._("s");
		return (milliseconds + TimeUtilsMS.MILLIS_IN_MINUTE - 1) / TimeUtilsMS.MILLIS_IN_MINUTE + Translation._("m");
	}
}
