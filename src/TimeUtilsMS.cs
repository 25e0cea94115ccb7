using System;

/// <summary>
/// Time in milliseconds since the Unix epoch (device clock; Api converts to and from server time).
/// </summary>
public static class TimeUtilsMS
{
	public const long MILLIS_IN_SECOND = 1000;
	public const long MILLIS_IN_MINUTE = 60 * MILLIS_IN_SECOND;
	public const long MILLIS_IN_HOUR = 60 * MILLIS_IN_MINUTE;
	public const long MILLIS_IN_DAY = 24 * MILLIS_IN_HOUR;

	public static long Now
	{
		get { return DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(); }
	}

	/// <summary>
	/// Milliseconds since the epoch of the given moment; a local or unspecified time counts as local.
	/// </summary>
	public static long getTime(DateTime time)
	{
		return time.Kind == DateTimeKind.Utc
			? new DateTimeOffset(time).ToUnixTimeMilliseconds()
			: new DateTimeOffset(DateTime.SpecifyKind(time, DateTimeKind.Local)).ToUnixTimeMilliseconds();
	}

	/// <summary>
	/// The UTC moment of a timestamp in milliseconds.
	/// </summary>
	public static DateTime timestampToDateTime(long timestamp)
	{
		return DateTimeOffset.FromUnixTimeMilliseconds(timestamp).UtcDateTime;
	}
}
