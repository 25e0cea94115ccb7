/// <summary>
/// A player's score on one level, in a friends' ranking.
/// </summary>
public class FriendScore
{
	public PlayerShort player;
	public int score;
	public bool is_me;
}
