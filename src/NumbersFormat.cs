using System.Globalization;

/// <summary>
/// Numbers for labels.
/// </summary>
public static class NumbersFormat
{
	/// <summary>
	/// Groups the digits by thousands so large amounts stay readable: 1250000 gives "1,250,000".
	/// </summary>
	public static string formatLongNumber(long number)
	{
		return number.ToString("#,0", CultureInfo.InvariantCulture);
	}
}
