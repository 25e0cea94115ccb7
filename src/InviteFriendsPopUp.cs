/*
 * Shows an "Invite friends" message popup and keeps invitation flags in KeyValue storage. It
 * records the launch count at which the popup was shown and whether the player has invited anyone.
 */
using UnityEngine;

public class InviteFriendsPopUp
{
	private const string STORAGE_LAST_SHOWN = "invite.shown";

	private const string STORAGE_IS_INVITED = "invite.invited";

    public static void create(GameScene parent, int invite_friend_coins_price, CallbackVoid callback, CallbackVoid on_close)
    {
        // The launch is recorded before the popup opens.
        markShown();
        MessagePopUp.Params params2 = new MessagePopUp.Params();
        params2.title = Translation._("Invite friends");
        params2.onClose = on_close;
        params2.onButtonClick = callback;
        params2.message = Translation._("Invite friends to play together.");
        // The open callback is empty, because callers react only through the button and close
        // callbacks.
        MessagePopUp.createPopUp(parent, "InviteForCoinsPopUp", params2, delegate
        {
        });
    }

    public static void markInvited()
	{
		KeyValue.writeBool("invite.invited", val: true);
	}

	public static bool isInvited()
	{
		return KeyValue.readBool("invite.invited");
	}

	private static void markShown()
	{
		int launch = Api.Instance.currentPlayer.launch;
		// A launch count of 0 is stored as 1, so the stored value is at least 1 after any showing.
		if (launch == 0)
		{
			launch = 1;
		}
		KeyValue.writeInt("invite.shown", launch);
	}

	public static int getLastShownLaunch()
	{
		return KeyValue.readInt("invite.shown");
	}
}
