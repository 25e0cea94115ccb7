/*
 * Shows the reward dialog after a rewarded video, with the coins earned. init stores the Params
 * and sets the title and coin text, then initDesign picks the button layout. With showWatchMore,
 * the Standart layout offers collect plus watch more; otherwise the NoMore layout has only a
 * collect button. The collect buttons start the hide, and the watch-more button forwards to
 * signalOnWatchMore.
 */
using UnityEngine;
using System;

public class RewardedVideoPopUp : PopUp
{
    [Serializable]
    public class ButtonsLayout : MultipleLayouts<ButtonsMode>
    {

    }

    public enum ButtonsMode
    {
        Standart,
        NoMore
    }

    public class Params
    {
        public int coinsReward;
        public bool showWatchMore;
    }

    [NonSerialized]
    public SignalVoid signalOnWatchMore = new SignalVoid();

    [Header("Common pop up config")]
    public CandyLabel coinsLabel;

    [Header("Mode standart config")]
    public GGButton buttonCollect;
    public GGButton buttonMore;

    [Header("Mode no more config")]
    public GGButton buttonNCollect;

    public ButtonsLayout layoutButtonsModes;

    private Params _params;

    private void init(Params args)
    {
        _params = args;
        title = Translation._("Congratulations");

        // For example, a reward of 50 shows "+50".
        coinsLabel.text = "+" + _params.coinsReward;

        initDesign();
    }

    private void initDesign()
    {
        if (_params.showWatchMore)
        {
            layoutButtonsModes.layout = ButtonsMode.Standart;
        }
        else
        {
            layoutButtonsModes.layout = ButtonsMode.NoMore;
        }

        if (_params.showWatchMore)
        {
            // The watch-more click is forwarded to signalOnWatchMore for its subscribers to
            // handle.
            buttonMore.signalOnClick.AddListener(signalOnWatchMore);
            buttonCollect.signalOnClick.AddListener(onConfClick);
        }
        else
        {
            buttonNCollect.signalOnClick.AddListener(onConfClick);
        }
    }

    public static void createPopUp(GameScene parent,
                                   Params args,
                                   Callback<RewardedVideoPopUp> callback = null)
    {
        openPopUp<RewardedVideoPopUp>(parent, "RewardedVideoPopUp", delegate (RewardedVideoPopUp popup)
        {
            popup.init(args);

            if (callback != null)
            {
                callback(popup);
            }
        });
    }

    public void onConfClick()
    {
        hideInitiated();
    }
}
