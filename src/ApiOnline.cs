using System;
using UnityEngine;

/// <summary>
/// Whether the game talks to the server now, and the player kept for signing in without it. The
/// game is online while it holds a session from the server (Api.isOnline) and the server last
/// answered; a failed online check puts it offline until a check or a new sign-in succeeds.
/// </summary>
public static class ApiOnline
{
	private const string STORAGE_OFFLINE_PLAYER = "online.offlinePlayer";
	/// <summary>
	/// Ids of players made on the device start with this, so the queue can tell them from server ids.
	/// </summary>
	public const string OFFLINE_ID_PREFIX = "local-";

	private static bool _serverUnreachable = false;

	public static bool isOnline
	{
		get { return !_serverUnreachable && Api.Instance.isOnline; }
	}

	/// <summary>
	/// Called after a successful sign-in: requests go to the server again.
	/// </summary>
	public static void setOnlineMode()
	{
		_serverUnreachable = false;
	}

	/// <summary>
	/// Pings the server; a failed ping puts the game offline, an answer lifts that.
	/// </summary>
	public static void runOnlineCheck(CallbackSuccess callback)
	{
		Api.Instance.apiPing(delegate(bool success)
		{
			_serverUnreachable = !success;
			Debug.Log("[ONLINE] Online check result=" + success);
			callback(success);
		});
	}

	/// <summary>
	/// The last player the server gave (or the one made offline), kept as JSON so that each read
	/// gives a fresh copy without the local changes replayed onto the previous one. Null when there
	/// was none.
	/// </summary>
	public static Player offlinePlayer
	{
		get
		{
			string json = KeyValue.readString(STORAGE_OFFLINE_PLAYER);
			if (string.IsNullOrEmpty(json))
				return null;
			Player player = JSONObject.read<Player>(new JSONObject(json));
			if (string.IsNullOrEmpty(player.playerId))
				return null;
			player.createdLocal = Api.Instance.serverTimeToClient(player.created);
			return player;
		}
		set
		{
			KeyValue.writeString(STORAGE_OFFLINE_PLAYER, value == null ? string.Empty : value.toJSON().ToString());
			KeyValue.flush();
		}
	}

	/// <summary>
	/// A new player made on the device, for a first start without the server: no levels, no coins,
	/// first launch now.
	/// </summary>
	public static Player createOfflinePlayer()
	{
		long now = Api.Instance.clientTimeToServer(TimeUtilsMS.Now);
		Player player = new Player();
		player.playerId = OFFLINE_ID_PREFIX + Guid.NewGuid().ToString("N");
		player.level = new System.Collections.Generic.List<int>();
		player.country = PreciseLocale.GetRegion().ToLower();
		player.launch = 1;
		player.created = now;
		player.previousLaunch = now;
		return player;
	}

	public static bool isOfflinePlayerId(string playerId)
	{
		return playerId != null && playerId.StartsWith(OFFLINE_ID_PREFIX, StringComparison.Ordinal);
	}
}
