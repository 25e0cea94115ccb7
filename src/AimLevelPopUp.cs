/*
 * Shows a short message about a level's goal or outcome and closes itself after 2.2 seconds.
 * createPopUp opens the prefab, and init then picks the text and icon and starts the timed close.
 * waitAndClose leads to close, which raises signalOnClose at most once and then hides.
 */
using System.Collections;
using UnityEngine;

public class AimLevelPopUp : PopUp {
    [Header("AimLevelPopUp config")]
    public CandyLabel description;
    public UI2DSprite aimLevelIcon;

    public class Params {
        public LevelInfo level;
        public LevelEndType status;

        public Params (LevelInfo level, LevelEndType status) {
            this.level = level;
            this.status = status;
        }
    }

    private Params _params;

    /// <summary>
    /// Set by the first notifyOnClose call, so signalOnClose is invoked only once even if close is
    /// reached again.
    /// </summary>
    private bool close_emited = false;

    private void init( Params args ) {
        _params = args;
        string text = string.Empty;

        AimPart gAim = _params.level.tasks.getGeneralAimInfo();

        // Quit and WinLevel get their own texts; every other end type shows the general aim
        // description.
        if (_params.status == LevelEndType.Quit) {
            text = Translation._("You pressed the quit button");
        }
        else if (_params.status == LevelEndType.WinLevel) {
            text = Translation._(gAim.aimInfo.winText);
        }
        else {
            text = Translation._(gAim.aimInfo.description);
        }

        description.text = text;

        // On a win the icon is left as the prefab has it; otherwise it shows the flag of the
        // level's collection.
        if (_params.status != LevelEndType.WinLevel) {
            aimLevelIcon.sprite2D = LevelManager.Instance.getCollectionFlag(_params.level.collection.id);
        }

        StartCoroutine(waitAndClose(2.2f));
    }

    private IEnumerator waitAndClose(float animation_time) {
        yield return new WaitForSeconds(animation_time);
        close();
    }


    private void close() {
        // Returns early once hiding is under way, so a late timer does not hide twice.
        if (hideStarted) {
            return;
        }

        notifyOnClose();
        hide();
    }

    private void notifyOnClose() {
        if (close_emited == false) {
            close_emited = true;
            signalOnClose.Invoke();
        }
    }

    public static void createPopUp (GameScene parent, Params args, PopUp.Callback<AimLevelPopUp> callback) {
        openPopUp<AimLevelPopUp>(parent, "AimLevelPopUp", (popup) => {
            popup.init(args);
            callback(popup);
        });
    }
}
