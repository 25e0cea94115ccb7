/*
 * Opens a cross-promotion popup for one game and shows one of three layouts at random. The play
 * button opens the game's package or leads to its install. Closing runs the caller's callback
 * once.
 */
using Sources.DeveloperTools.StateLayout;
using UnityEngine;

public class FarmCrossPromoPopUp : PopUp
{
    [StateLayoutEnum]
    public enum PopUpViewState
    {
        View1 = 1,
        View2,
        View3
    }
    
    private const int MIN_VIEW_NUMBER = (int) PopUpViewState.View1;
    /// <summary>
    /// Unity's integer Random.Range excludes its upper bound, hence the +1. With View1=1 and
    /// View3=3 the call is Range(1, 4), which gives 1, 2 or 3.
    /// </summary>
    private const int MAX_VIEW_NUMBER = (int) PopUpViewState.View3 + 1;

    public StateLayout popupViewStateLayout;
    public CandyButton playButton;

    private CallbackVoid callback;
    private PromoGame game;

    private void Start()
    {
        title = Translation._("Granny's Farm");
        signalOnClose.AddListener(onCloseClick);
    }

    private void init(PromoGame initGame, CallbackVoid initCallback)
    {
        callback = initCallback;
        game = initGame;
        int randomViewNumber = Random.Range(MIN_VIEW_NUMBER, MAX_VIEW_NUMBER);
        popupViewStateLayout.setState((PopUpViewState) randomViewNumber);
        playButton.signalOnClick.AddListener(onPlayClick);
    }

    private void onPlayClick()
    {
        IsPackageInstalled.openPackageOrInstall(game.package);
    }

    public void onCloseClick()
    {
        // The callback is cleared after it runs, so a repeated close signal cannot call it twice.
        if (callback != null)
        {
            callback();
            callback = null;
        }
    }

    public static void createPopUp(GameScene parent, PromoGame game, CallbackVoid callback)
    {
        PopUp.openPopUp<FarmCrossPromoPopUp>(parent, "FarmCrossPromoPopUp", delegate(FarmCrossPromoPopUp popup)
        {
            popup.init(game, callback);
        });
    }
}
