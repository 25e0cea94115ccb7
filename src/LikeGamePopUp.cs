/*
 * Shows a "Rate the game" message popup and keeps two persistent flags, shown and liked, stored as
 * integers.
 */
using UnityEngine;

public class LikeGamePopUp : MonoBehaviour
{
	private const string STORAGE_LIKE_SHOWN = "like.shown";

	private const string STORAGE_LIKE_LIKED = "like.liked";

	public static void create(GameScene parent, CallbackVoid on_close, CallbackVoid on_like_click, PopUp.Callback<MessagePopUp> callback = null)
	{
		MessagePopUp.Params params2 = new MessagePopUp.Params();
		params2.title = Translation._("Rate the game");
		params2.onClose = on_close;
		params2.onButtonClick = on_like_click;
		// Declining runs the same callback as closing.
		params2.onNo = on_close;
		MessagePopUp.createPopUp(parent, "LikeGamePopUp", params2, callback);
	}

	public static void markLiked()
	{
		KeyValue.writeInt("like.liked", 1);
	}

	public static void markShown()
	{
		KeyValue.writeInt("like.shown", 1);
	}

	public static bool isLiked()
	{
		// Any stored value above 0 counts as liked; markLiked writes 1.
		return KeyValue.readInt("like.liked") > 0;
	}

	public static bool isShown()
	{
		return KeyValue.readInt("like.shown") > 0;
	}
}
