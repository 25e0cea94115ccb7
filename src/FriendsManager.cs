using System.Collections.Generic;

/// <summary>
/// The player's friends: those who play the game (with their level scores), and the social
/// friends that lives can be asked from or sent to, or who can be invited. Nothing fills the
/// lists while the player is not signed in to a social network, so they stay empty.
/// </summary>
public class FriendsManager
{
	public List<PlayerShort> friends = new List<PlayerShort>();
	public List<SocialFriend> askLivesFriends = new List<SocialFriend>();
	public List<SocialFriend> sendLivesFriend = new List<SocialFriend>();
	public List<SocialFriend> invitableFriends = new List<SocialFriend>();

	/// <summary>
	/// A friend who plays, by player id or social id; null when there is none.
	/// </summary>
	public PlayerShort getFriendById(string id)
	{
		if (string.IsNullOrEmpty(id))
			return null;
		foreach (PlayerShort friend in friends)
		{
			if (friend.playerId == id)
				return friend;
		}
		return findPlayerBySocialId(id);
	}

	private PlayerShort findPlayerBySocialId(string id)
	{
		foreach (PlayerShort friend in friends)
		{
			if (friend.service_id == id || (friend.socialAccount != null && friend.socialAccount.id == id))
				return friend;
		}
		return null;
	}

	#region Singleton

	private static FriendsManager _instance;

	public static FriendsManager Instance
	{
		get
		{
			if (_instance == null)
				_instance = new FriendsManager();
			return _instance;
		}
	}

	#endregion
}
