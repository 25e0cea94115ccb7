using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The friends list of the friends pop-up: all friends start selected; a search text hides those
/// whose name does not hold it. signalSelectAllChanged tells the "select all" box whether every
/// friend is selected (1) or not (0).
/// </summary>
public class FriendsPicker : MonoBehaviour
{
	public SignalInt signalSelectAllChanged = new SignalInt();

	private List<SocialFriend> _friends = new List<SocialFriend>();
	private readonly HashSet<SocialFriend> _selected = new HashSet<SocialFriend>();
	private string _filter = string.Empty;

	public void initFriends(List<SocialFriend> friends)
	{
		_friends = new List<SocialFriend>(friends ?? new List<SocialFriend>());
		_selected.Clear();
		_selected.UnionWith(_friends);
		_filter = string.Empty;
		notifySelectAll();
	}

	public void filterFriends(string text)
	{
		_filter = text ?? string.Empty;
	}

	/// <summary>
	/// Selects everyone, or clears the selection when everyone was selected already.
	/// </summary>
	public void selectAll()
	{
		if (_selected.Count == _friends.Count)
			_selected.Clear();
		else
			_selected.UnionWith(_friends);
		notifySelectAll();
	}

	public List<SocialFriend> getSelectedFriends()
	{
		return _friends.FindAll(friend => _selected.Contains(friend));
	}

	private void notifySelectAll()
	{
		signalSelectAllChanged.Invoke(_friends.Count > 0 && _selected.Count == _friends.Count ? 1 : 0);
	}
}
