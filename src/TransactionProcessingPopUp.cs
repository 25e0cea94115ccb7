/*
 * Opens the shared MessagePopUp from the TransactionProcessingPopUp prefab with a "Purchase
 * success!" title, running on_close both when it closes and when its button is clicked.
 */
using UnityEngine;
using UnityEngine.Assertions;

public class TransactionProcessingPopUp
{
    public static void create(GameScene parent, CallbackVoid on_close, PopUp.Callback<MessagePopUp> callback = null)
    {
        MessagePopUp.Params args = new MessagePopUp.Params();
        args.title = Translation._("Purchase success!");
        args.onClose = on_close;
        args.onButtonClick = on_close;
        MessagePopUp.createPopUp(parent, "TransactionProcessingPopUp", args, callback);
    }
}
