/*
 * Shows a yes/no dialog about notifications on the MessagePopUp design. Closing the pop-up counts
 * as answering no, because onClose and onNo both receive on_no.
 */
using UnityEngine;

public class NotificationPopUp
{
    public static void create(GameScene parent,
                              CallbackVoid on_yes,
                              CallbackVoid on_no)
    {
        MessagePopUp.Params config = new MessagePopUp.Params();
        config.title = Translation._("Notifications");
        config.onClose = on_no;
        config.onYes = on_yes;
        config.onNo = on_no;

        MessagePopUp.createPopUp(parent, "NotificationPopUp", config, null);
    }
}
