using UnityEngine;

/// <summary>
/// Small settings kept on the device (PlayerPrefs), each key stored under the game's prefix so
/// games sharing the storage do not collide. For example, with prefix "zoo-rescue" the key
/// "like.shown" is stored as "zoo-rescue.like.shown".
/// </summary>
public static class KeyValue
{
	private static string _prefix = string.Empty;

	public static void setPrefix(string prefix)
	{
		_prefix = string.IsNullOrEmpty(prefix) ? string.Empty : prefix + ".";
	}

	private static string fullKey(string key)
	{
		return _prefix + key;
	}

	public static int readInt(string key, int defaultValue = 0)
	{
		return PlayerPrefs.GetInt(fullKey(key), defaultValue);
	}

	public static void writeInt(string key, int val)
	{
		PlayerPrefs.SetInt(fullKey(key), val);
	}

	public static bool readBool(string key, bool defaultValue = false)
	{
		return readInt(key, defaultValue ? 1 : 0) != 0;
	}

	public static void writeBool(string key, bool val)
	{
		writeInt(key, val ? 1 : 0);
	}

	/// <summary>
	/// PlayerPrefs has no 64-bit integers, so a long is kept as its decimal text; unreadable text
	/// gives the default.
	/// </summary>
	public static long readLong(string key, long defaultValue = 0)
	{
		string text = PlayerPrefs.GetString(fullKey(key), null);
		long val;
		if (string.IsNullOrEmpty(text) || !long.TryParse(text, System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture, out val))
			return defaultValue;
		return val;
	}

	public static void writeLong(string key, long val)
	{
		PlayerPrefs.SetString(fullKey(key), val.ToString(System.Globalization.CultureInfo.InvariantCulture));
	}

	public static string readString(string key, string defaultValue = null)
	{
		return PlayerPrefs.GetString(fullKey(key), defaultValue);
	}

	public static void writeString(string key, string val)
	{
		PlayerPrefs.SetString(fullKey(key), val);
	}

	public static void deleteKey(string key)
	{
		PlayerPrefs.DeleteKey(fullKey(key));
	}

	/// <summary>
	/// Writes the values to disk now, rather than when the application quits.
	/// </summary>
	public static void flush()
	{
		PlayerPrefs.Save();
	}
}
