/*
 * Opens a "More Games" list of promoted games. createPopUp hands over the games and a close
 * callback once the popup has opened. init orders the games with uninstalled ones first, creates
 * one prefab item per game under the grid, and then lays the grid out again. Closing the popup
 * runs the stored callback once.
 */
using System.Collections.Generic;
using UnityEngine;

public class CrossPromoPopUp : PopUp
{

    [Header("CrossPromoPopUp config")]
    public GameObject oneItemPrefab;
    public UIGrid itemList;
    public UIScrollView scroll;
    public UIPanel scrollPanel;

    private CallbackVoid callback;

    private List<PromoGame> games;

    private void Start()
    {
        title = Translation._("More Games");
        signalOnClose.AddListener(onCloseClick);
        // Draws the scroll panel above the popup's own panel.
        scrollPanel.depth = myDepth + 1;
    }

    /// <summary>
    /// Clears the callback after running it, so a second close signal does nothing.
    /// </summary>
    public void onCloseClick()
    {
        if (callback != null)
        {
            callback();
            callback = null;
        }
    }

    /// <summary>
    /// Stable partition: uninstalled games keep their order and come first, followed by installed
    /// games in their order. For example, [A installed, B, C installed] becomes [B, A, C].
    /// </summary>
    private List<PromoGame> buildGamesList(List<PromoGame> original_game)
    {
        List<PromoGame> installed_games = new List<PromoGame>();
        List<PromoGame> uninstalled_games = new List<PromoGame>();

        foreach (PromoGame game in original_game)
        {
            if (IsPackageInstalled.isPackageInstalled(game.package))
                installed_games.Add(game);
            else
                uninstalled_games.Add(game);
        }
        uninstalled_games.AddRange(installed_games);
        return uninstalled_games;
    }

    private void init(List<PromoGame> original_game, CallbackVoid initCallback)
    {
        games = buildGamesList(original_game);
        callback = initCallback;
        foreach (PromoGame game in games)
        {
            GameObject element_object = NGUITools.AddChild(itemList.gameObject, oneItemPrefab);
            CrossPromoViewer element = element_object.GetComponent<CrossPromoViewer>();
            element.init(game);
        }
        // The grid is repositioned and the scroll reset only after all children exist, so the
        // layout covers every item.
        itemList.Reposition();
        scroll.ResetPosition();
    }

    public static void createPopUp(GameScene parent, List<PromoGame> games, CallbackVoid callback)
    {
        PopUp.openPopUp<CrossPromoPopUp>(parent, "CrossPromoPopUp", delegate(CrossPromoPopUp popup)
        {
            popup.init(games, callback);
        });
    }

}
