/*
 * Opens the shared MessagePopUp from the InWorkPopUp prefab with an "In process" title, running
 * on_close both when it closes and when its button is clicked.
 */
using UnityEngine;

public class InWorkPopUp {
    public static void create(GameScene parent, CallbackVoid on_close, PopUp.Callback<MessagePopUp> callback = null) {
        MessagePopUp.Params args = new MessagePopUp.Params();
        args.title = Translation._("In process");
        args.onClose = on_close;
        args.onButtonClick = on_close;
        MessagePopUp.createPopUp(parent, "InWorkPopUp", args, callback);
    }
}
