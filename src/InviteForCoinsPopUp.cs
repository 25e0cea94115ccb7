/*
 * Shows a titled message popup inviting friends. The button click and the close go to the caller's
 * two callbacks, and the scene callback passed on creation does nothing.
 */
using UnityEngine;

public class InviteForCoinsPopUp
{
    public static void create(GameScene parent, int invite_friend_coins_price, CallbackVoid callback, CallbackVoid on_close)
    {
        MessagePopUp.Params info = new MessagePopUp.Params();
        info.title = Translation._("Invite friends");
        info.onClose = on_close;
        info.onButtonClick = callback;
        // The reward is appended after the translated text, so a price of 50 ends the message with
        // " +50".
        info.message = Translation._("Invite friends to travel and play together. You will get coins for free for each friend") + " +" + invite_friend_coins_price.ToString();

        MessagePopUp.createPopUp(parent, "InviteForCoinsPopUp", info, (MessagePopUp scene) =>
        {});
    }
}
