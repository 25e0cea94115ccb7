using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The boosters that come with a coin pack, one booster button with its count per slot; slots
/// left over are hidden.
/// </summary>
public class CoinsPacksBoosterPanel : MonoBehaviour
{
	public List<ChildPrefab> slots = new List<ChildPrefab>();

	private readonly List<BoosterButton> buttons = new List<BoosterButton>();

	/// <summary>
	/// Boosters beyond the number of slots are not shown.
	/// </summary>
	public void init(Dictionary<Booster, int> boosters)
	{
		foreach (BoosterButton old in buttons)
		{
			if (old != null)
			{
				NGUITools.Destroy(old.gameObject);
			}
		}
		buttons.Clear();

		int slot = 0;
		foreach (KeyValuePair<Booster, int> pair in boosters)
		{
			if (slot >= slots.Count)
			{
				break;
			}
			ChildPrefab place = slots[slot++];
			if (place.prefab != null)
			{
				buttons.Add(BoosterButton.createStatic(place, pair.Key, pair.Value));
			}
			setSlotVisible(place, true);
		}
		for (; slot < slots.Count; slot++)
		{
			setSlotVisible(slots[slot], false);
		}
	}

	private static void setSlotVisible(ChildPrefab place, bool visible)
	{
		if (place.parent != null)
		{
			place.parent.gameObject.SetActive(visible);
		}
	}
}
