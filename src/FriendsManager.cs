using System.Collections.Generic;

/// <summary>
/// The player's friends: those who play the game (with their level scores), and the social
/// friends that lives can be asked from or sent to, or who can be invited. Only a player logged
/// in to a social network has any.
/// </summary>
public class FriendsManager
{
	public List<PlayerShort> friends = new List<PlayerShort>();
	public List<SocialFriend> askLivesFriends = new List<SocialFriend>();
	public List<SocialFriend> sendLivesFriend = new List<SocialFriend>();
	public List<SocialFriend> invitableFriends = new List<SocialFriend>();

	/// <summary>
	/// Fills the lists anew: for a player logged in to the social network, its friends who play
	/// (lives can be asked from them, and sent to those who asked for one) with their records on
	/// the server, and the friends who can be invited; otherwise none. vendorDone is called once
	/// the social network has answered, done once the server has.
	/// </summary>
	public void load(bool socialLoggedIn, CallbackVoid vendorDone, CallbackVoid done)
	{
		friends = new List<PlayerShort>();
		askLivesFriends = new List<SocialFriend>();
		sendLivesFriend = new List<SocialFriend>();
		invitableFriends = new List<SocialFriend>();
		if (!socialLoggedIn)
		{
			vendorDone();
			done();
			return;
		}
		SocialFriends.Instance.getFriends(delegate (List<SocialFriend> social)
		{
			askLivesFriends = social;
			SocialFriends.Instance.getInvitableFriends(delegate (List<SocialFriend> invitable)
			{
				invitableFriends = invitable;
				SocialRequests.Instance.getPendingRequestsWithPayload(delegate (List<SocialRequests.ObjectRequest> requests)
				{
					foreach (SocialRequests.ObjectRequest request in requests)
					{
						if (request.mode == SocialRequests.RequestMode.Ask && !sendLivesFriend.Exists(f => f.id == request.friend.id))
							sendLivesFriend.Add(request.friend);
					}
					vendorDone();
					ApiFriends.Instance.getFriends(social.ConvertAll(f => f.id), delegate (List<PlayerShort> players)
					{
						foreach (PlayerShort player in players)
							player.socialAccount = social.Find(f => f.id == player.service_id);
						friends = players;
						done();
					});
				});
			});
		});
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
