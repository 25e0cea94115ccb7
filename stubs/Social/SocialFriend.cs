// Stand-in for the social network's friend record: id, name and photo address.
public class SocialFriend
{
	public string id;
	public string name;
	public string firstName;
	public string photo;

	public string firstNameFromName
	{
		get
		{
			if (!string.IsNullOrEmpty(firstName) || string.IsNullOrEmpty(name))
				return firstName;
			int space = name.IndexOf(' ');
			return space > 0 ? name.Substring(0, space) : name;
		}
	}
}
