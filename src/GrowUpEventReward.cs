using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The grow-up event's reward panel on the win screen: which gift of the event it is and the level
/// that brought it.
/// </summary>
public class GrowUpEventReward : MonoBehaviour
{
	public UI2DSprite giftIcon;
	public List<Sprite> giftIcons = new List<Sprite>();
	public CandyLabel titleLabel;
	public CandyLabel levelLabel;

	public void init(int giftNumber, int levelWithGift)
	{
		// Gift numbers start at 1; the icon list starts at the first gift.
		int index = giftNumber - 1;
		if (giftIcon != null && index >= 0 && index < giftIcons.Count)
			giftIcon.sprite2D = giftIcons[index];
		if (titleLabel != null)
			titleLabel.text = Translation._("Gift {number}", new Dictionary<string, string> { { "number", giftNumber.ToString() } });
		if (levelLabel != null)
			levelLabel.text = Translation._("Level {level_number}", new Dictionary<string, string> { { "level_number", levelWithGift.ToString() } });
	}
}
