// Stand-in for the PreciseLocale plugin: the device region is .NET's current region (two letters, e.g. "US"), or empty when the locale names no country, as a device locale without one gives.
using System;
using System.Globalization;

public static class PreciseLocale
{
	public static string GetRegion()
	{
		if (string.IsNullOrEmpty(CultureInfo.CurrentCulture.Name)) return string.Empty;
		try
		{
			return RegionInfo.CurrentRegion.TwoLetterISORegionName;
		}
		catch (ArgumentException)
		{
			return string.Empty;
		}
	}
}
