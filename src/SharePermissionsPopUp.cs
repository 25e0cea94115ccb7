/*
 * Shows a share-permission dialog on the MessagePopUp design, where yes asks for permissions and
 * no skips. onClose stays null, so closing the pop-up runs no callback.
 */
using UnityEngine;

public class SharePermissionsPopUp
{
    public static void create(GameScene parent,
                              CallbackVoid on_skip,
                              CallbackVoid on_ask_permissions)
    {
        MessagePopUp.Params config = new MessagePopUp.Params();
        config.title = Translation._("Share");
        config.onYes = on_ask_permissions;
        config.onNo = on_skip;

        MessagePopUp.createPopUp(parent, "SharePermissionsPopUp", config,
                                 delegate (MessagePopUp scene)
                                 {
                                 });
    }
}
