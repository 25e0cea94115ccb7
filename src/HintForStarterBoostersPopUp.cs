/*
 * Recommends one booster for a hard level and reports the player's choice through signals supplied
 * by the caller. createPopUp takes no callback: the caller builds Params, subscribes to its
 * signalOnUseBooster and signalOnClose, and passes it in. init stores those signals, fills the
 * texts and icon for the booster, and wires the popup's own close and its Use button to them.
 */
using UnityEngine;

public class HintForStarterBoostersPopUp : PopUp {

    public class Params {
        public Booster recommendedBooster;
        public readonly SignalVoid signalOnUseBooster = new SignalVoid();
        public readonly SignalVoid signalOnClose = new SignalVoid();
    }

    private Booster booster;
    
    public UILabel hintLabel;
    public UILabel boosterInfoLabel;
    public UILabel buttonLabel;
    public GGButton useButton;
    public UI2DSprite boosterIcon;

    /// <summary>
    /// Replaced in saveArgs by the signals from Params, so the caller's listeners are the ones
    /// invoked.
    /// </summary>
    private SignalVoid signalOnUseBooster = new SignalVoid();
    private SignalVoid signalOnCloseFromArgs = new SignalVoid();
    
    private void init(Params args) {
        saveArgs(args);
        initDesign();
        initWindowLogic();
    }

    private void saveArgs(Params args) {
        booster = args.recommendedBooster;
        signalOnUseBooster = args.signalOnUseBooster;
        signalOnCloseFromArgs = args.signalOnClose;
    }
    
    private void initDesign() {
        this.title = Translation._("Advice");
        
        hintLabel.text = Translation._("What a difficult level!\nThis booster might help!");
        boosterIcon.sprite2D = BoosterManager.Instance.getSpriteByBooster(booster);
        BoosterInfo boosterInfo = BoosterManager.Instance.getBoosterDescription(booster);
        boosterInfoLabel.text = Translation._(boosterInfo.description);
        buttonLabel.text = Translation._("Use");

    }

    private void initWindowLogic()
    {
        signalOnClose.AddListener(delegate()
        {
            // Relays the popup's close to the caller; a null signal is only logged.
            if (signalOnCloseFromArgs != null) {
                signalOnCloseFromArgs.Invoke();
            }
            else {
                Debug.LogError("Signal is null.");
            }
        });

        useButton.signalOnClick.AddListener(delegate()
        {
            // The caller is told first, then the popup hides; with a null signal the error is
            // logged and the popup stays open.
            if (signalOnUseBooster != null) {
                signalOnUseBooster.Invoke();
                hide();
            }
            else {
                Debug.LogError("Signal is null.");
            }
        });
    }
    

    public static void createPopUp(GameScene parent, Params args) {
        openPopUp<HintForStarterBoostersPopUp>(parent, "HintForStarterBoostersPopUp", (popup) => {
            popup.init(args);
        });
    }
}
