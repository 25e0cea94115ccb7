/*
 * Builds two variants of the no-internet error dialog on the MessagePopUp NoInternetPopUp design.
 * They differ only in the button caption and in what the button does.
 */
using UnityEngine;

public class NoInternetPopUp
{
    public static void createWithRetry(GameScene parent,
                                       CallbackVoid on_retry,
                                       CallbackVoid on_close,
                                       PopUp.Callback<MessagePopUp> callback = null)
    {
        MessagePopUp.Params config = new MessagePopUp.Params();
        config.title = Translation._("Error");
        config.buttonTitle = Translation._("Retry");
        config.onClose = on_close;
        // Only the button retries; closing the pop-up runs on_close instead.
        config.onButtonClick = on_retry;

        MessagePopUp.createPopUp(parent, "NoInternetPopUp", config, callback);
    }

    public static void createWithCancel(GameScene parent, CallbackVoid on_close,
                                        PopUp.Callback<MessagePopUp> callback = null)
    {
        MessagePopUp.Params config = new MessagePopUp.Params();
        config.title = Translation._("Error");
        config.buttonTitle = Translation._("OK");
        config.onClose = on_close;
        // The OK button and the close action share on_close, so this variant has no retry path.
        config.onButtonClick = on_close;

        MessagePopUp.createPopUp(parent, "NoInternetPopUp", config, callback);
    }
}
