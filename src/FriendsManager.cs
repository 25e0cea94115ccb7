using System.Collections.Generic;

/// <summary>
/// The player's friends: those who play the game (with their level scores), and the social
/// friends that lives can be asked from or sent to, or who can be invited. The lists are filled
/// by setFriends from the social network and the server; they stay empty while the player is not
/// signed in to a social network.
/// </summary>
public class FriendsManager
{
	public List<PlayerShort> friends = new List<PlayerShort>();
	public List<SocialFriend> askLivesFriends = new List<SocialFriend>();
	public List<SocialFriend> sendLivesFriend = new List<SocialFriend>();
	public List<SocialFriend> invitableFriends = new List<SocialFriend>();

	/// <summary>
	/// Friends who play are asked for lives and sent lives; the other social friends can be
	/// invited.
	/// </summary>
	public void setFriends(List<PlayerShort> gameFriends, List<SocialFriend> socialFriends)
	{
		friends = new List<PlayerShort>(gameFriends ?? new List<PlayerShort>());
		askLivesFriends = new List<SocialFriend>();
		invitableFriends = new List<SocialFriend>();
		foreach (SocialFriend social in socialFriends ?? new List<SocialFriend>())
		{
			if (findPlayerBySocialId(social.id) != null)
				askLivesFriends.Add(social);
			else
				invitableFriends.Add(social);
		}
		sendLivesFriend = new List<SocialFriend>(askLivesFriends);
	}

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
