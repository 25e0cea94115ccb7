/*
 * Shows a yes/no confirmation for resetting progress on the MessagePopUp design. on_no serves both
 * the no button and the close action, so closing counts as answering no.
 */
using UnityEngine;

public class ResetProgressConfirmationPopUp
{
    public static void create(GameScene parent,
                              CallbackVoid on_yes,
                              CallbackVoid on_no)
    {
        MessagePopUp.Params config = new MessagePopUp.Params();
        config.title = Translation._("Reset Progress");
        config.onClose = on_no;
        config.onYes = on_yes;
        config.onNo = on_no;
        
        MessagePopUp.createPopUp(parent, "ResetProgressConfirmationPopUp", config, null);
    }
}
