/*
 * Shows a free-coins dialog with the opponent's name and photo. Closing it or pressing its button
 * starts the share route with a prize text, and the caller's callback is handed on to that route.
 */
using UnityEngine;

public class ReferralFriendPopUp
{
    private static void share(CallbackSuccess callback)
    {
        // Builds a text such as "x500 coins" using the translated word.
        var coins = "x" + 500 + " " + Translation._("coins");
        ShareManager.Instance.shareWinPrize(coins, callback);
    }

    public static void create(GameScene parent, PlayerShort opponent, CallbackVoid callback)
    {
        CallbackVoid onPopupClose = delegate ()
        {
            ShareRoute.startShare(parent, share, callback);
        };

        var config = new MessagePopUp.Params();
        config.title = Translation._("Free coins");
        config.message = opponent.name;
        config.onClose =  onPopupClose;
        config.onButtonClick = onPopupClose;

        MessagePopUp.createPopUp(parent, "ReferralFriendPopUp", config,
                                        delegate (MessagePopUp popup)
                                        {
                                            // The photo loads into a WebSprite created from the
                                            // design's childPrefab slot, so this design must
                                            // assign that slot.
                                            var child = popup.childPrefab.create<WebSprite>();
                                            child.spriteUrl = opponent.photo;
                                        });
    }
}
