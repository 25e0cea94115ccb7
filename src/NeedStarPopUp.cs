/*
 * Opens the NeedStarPopUp design of MessagePopUp with a translated "not enough stars" title.
 * Closing the pop-up and pressing its button both run the same on_close callback.
 */
using UnityEngine;

public class NeedStarPopUp
{
    public static void create(GameScene parent,
                              CallbackVoid on_close,
                              PopUp.Callback<MessagePopUp> callback = null)
    {
        MessagePopUp.Params config = new MessagePopUp.Params();
        config.title = Translation._("Not enough stars!");
        config.onClose = on_close;
        config.onButtonClick = on_close;

        MessagePopUp.createPopUp(parent, "NeedStarPopUp", config, callback);
    }
}
