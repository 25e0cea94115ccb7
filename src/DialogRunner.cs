/*
 * Shows a level's dialog and reports when it completes. runDialog goes straight to finishDialog
 * when a show-once dialog is already recorded. Otherwise it opens the overlay and records the
 * dialog as shown at once, before the player reaches its end.
 */
using UnityEngine;

public class DialogRunner {

    public Dialog dialog_info;
    public int next_level;

    public ChooseLevelScene scene;
    public CallbackVoid callback;
    
    void finishDialog()
    {
        if (callback != null)
        {
            callback();
            // Cleared so the callback fires at most once.
            callback = null;
            scene = null;
        }
    }
    
    static bool isDialogShown(int level_id, Dialog dialog_info)
    {
        return KeyValue.readInt("dialog_lv_" + level_id + dialog_info.dialogId, 0) > 0;
    }
    
    static void markDialogAsShown(int level_id, Dialog dialog_info)
    {
        KeyValue.writeInt("dialog_lv_" + level_id + dialog_info.dialogId, 1);
    }
    
    public void runDialog()
    {
        if(dialog_info.showOnce && isDialogShown(next_level, dialog_info))
        {
            finishDialog();
            return;
        }
        var overlay = DialogOverlay.create(scene, dialog_info);
        overlay.signalOnFinish.AddListener(() =>
        {
            finishDialog();
        });
        markDialogAsShown(next_level, dialog_info);
    }
}
