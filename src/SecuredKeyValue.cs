using System.IO;
using UnityEngine;

/// <summary>
/// Stores JSONSupport values signed for the current player: each value is kept as "hash:json", the
/// hash taken over the json, a salt and the player id. A value whose hash does not match (edited
/// by hand, or saved for another player) reads as absent, so the caller's default is used.
/// </summary>
public static class SecuredKeyValue
{
	private const string Default_Salt = "zoo.secured.v1";
	private const string Storage_Prefix = "secured.";

	private static string _player_id = string.Empty;

	/// <summary>
	/// Values read and written from now on are signed for this player.
	/// </summary>
	public static void init(string playerId)
	{
		_player_id = playerId ?? string.Empty;
	}

	public static T read<T>(string key, T defaultValue, string salt = null) where T : JSONSupport, new()
	{
		return parse(KeyValue.readString(Storage_Prefix + key), defaultValue, salt, key);
	}

	public static void write<T>(string key, T value, string salt = null) where T : JSONSupport
	{
		KeyValue.writeString(Storage_Prefix + key, pack(value, salt));
	}

	/// <summary>
	/// Like write, but to a file of its own under the persistent data folder, for values too large
	/// for the settings storage.
	/// </summary>
	public static void writeToFile<T>(string key, T value, string salt = null) where T : JSONSupport
	{
		string path = filePath(key);
		Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
		File.WriteAllText(path, pack(value, salt));
	}

	/// <summary>
	/// Reads the value from its file; when there is no file yet, takes the value an older version
	/// kept in the settings storage, moves it into the file and removes the old entry.
	/// </summary>
	public static T readFromFileMigrating<T>(string key, T defaultValue, string salt = null) where T : JSONSupport, new()
	{
		string path = filePath(key);
		if (File.Exists(path))
			return parse(File.ReadAllText(path), defaultValue, salt, key);

		string old = KeyValue.readString(Storage_Prefix + key);
		if (string.IsNullOrEmpty(old))
			return defaultValue;
		T value = parse(old, defaultValue, salt, key);
		if (!ReferenceEquals(value, defaultValue))
			writeToFile(key, value, salt);
		KeyValue.writeString(Storage_Prefix + key, string.Empty);
		return value;
	}

	private static string sign(string json, string salt)
	{
		return Crypto.hash64(json + ":" + (salt ?? Default_Salt) + ":" + _player_id);
	}

	/// <summary>
	/// A null value is stored as empty text, which reads back as absent.
	/// </summary>
	private static string pack(JSONSupport value, string salt)
	{
		if (value == null)
			return string.Empty;
		string json = value.toJSON().ToString();
		return sign(json, salt) + ":" + json;
	}

	private static T parse<T>(string stored, T defaultValue, string salt, string key) where T : JSONSupport, new()
	{
		if (string.IsNullOrEmpty(stored))
			return defaultValue;
		int colon = stored.IndexOf(':');
		if (colon < 0 || stored.Substring(0, colon) != sign(stored.Substring(colon + 1), salt))
		{
			Debug.LogWarning("[SecuredKeyValue] value of '" + key + "' does not match its signature; ignored");
			return defaultValue;
		}
		return JSONObject.read<T>(new JSONObject(stored.Substring(colon + 1)));
	}

	private static string filePath(string key)
	{
		return Path.Combine(Application.persistentDataPath ?? string.Empty, key + ".dat");
	}
}
