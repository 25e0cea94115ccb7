/*
 * Shows a cross-promotion pop-up for another game: createPopUp opens the prefab and calls init,
 * which stores the game and close callback, picks one of two view layouts at random and wires the
 * play button. Play opens or installs the promoted package without closing the pop-up; closing
 * runs the stored callback once.
 */
using UnityEngine;
using Sources.DeveloperTools.StateLayout;

public class BlastCrossPromoPopUp : PopUp
{
    [StateLayoutEnum]
    public enum PopUpViewState
    {
        View1 = 1,
        View2 = 2
    }

    public StateLayout popupViewStateLayout;
    public CandyButton playButton;

    private CallbackVoid callback;
    private PromoGame game;

    private const int MIN_VIEW_NUMBER = 1;
    private const int MAX_VIEW_NUMBER = 3;

    private void Start()
    {
        title = Translation._("Mansion Blast");

        signalOnClose.AddListener(onCloseClick);
    }

    private void init(PromoGame initGame, CallbackVoid initCallback)
    {
        callback = initCallback;
        game = initGame;

        // Unity's integer Random.Range excludes its upper bound, so with 1 and 3 this yields 1 or
        // 2, one per enum value.
        int viewNumber = Random.Range(MIN_VIEW_NUMBER, MAX_VIEW_NUMBER);
        popupViewStateLayout.setState((PopUpViewState)viewNumber);

        playButton.signalOnClick.AddListener(onPlayClick);
    }

    private void onPlayClick()
    {
        IsPackageInstalled.openPackageOrInstall(game.package);
    }

    public void onCloseClick()
    {
        if (callback != null)
        {
            callback();
            callback = null;
        }
    }

    public static void createPopUp(GameScene parent, PromoGame game, CallbackVoid callback)
    {
        PopUp.openPopUp<BlastCrossPromoPopUp>(parent, "BlastCrossPromoPopUp", delegate (BlastCrossPromoPopUp popup)
        {
            popup.init(game, callback);
        });
    }
}
