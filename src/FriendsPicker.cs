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
	/// The friends shown under the current search.
	/// </summary>
	public List<SocialFriend> getVisibleFriends()
	{
		if (_filter.Length == 0)
			return new List<SocialFriend>(_friends);
		return _friends.FindAll(friend => friend.name != null
			&& friend.name.IndexOf(_filter, System.StringComparison.OrdinalIgnoreCase) >= 0);
	}

	public void setSelected(SocialFriend friend, bool selected)
	{
		if (selected)
			_selected.Add(friend);
		else
			_selected.Remove(friend);
		notifySelectAll();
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
