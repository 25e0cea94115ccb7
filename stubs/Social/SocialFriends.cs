// Stand-in for the social network's friend lists: nobody is logged in, so no friend plays the game and nobody can be invited.
using System;
using System.Collections.Generic;

public class SocialFriends
{
	static SocialFriends instance;
	public static SocialFriends Instance => instance ??= new SocialFriends();

	// The friends who play the game.
	public void getFriends(Action<List<SocialFriend>> callback)
	{
		callback(new List<SocialFriend>());
	}

	public void getInvitableFriends(Action<List<SocialFriend>> callback)
	{
		callback(new List<SocialFriend>());
	}
}
