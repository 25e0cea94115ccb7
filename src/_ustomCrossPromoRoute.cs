/*
 * Decides whether to show a cross-promotion popup for the game stored under a fixed custom id, and
 * otherwise just runs the caller's callback. miniRoute applies the gating checks, then showPromo
 * looks the game up and opens the popup with the same callback, so the callback is handed on in
 * every branch.
 */
using UnityEngine;

public class СustomCrossPromoRoute
{
    private const int SHOW_POPUP_DELTA_TIME_MS = 28800000;

    /// <summary>
    /// Static, so miniRoute offers the popup at most once per process run; it is set before
    /// showPromo is called.
    /// </summary>
    private static bool promo_shown = false;

    private static string customId = "granny-farm";

    public СustomCrossPromoRoute()
    {
    }

    private static void showFarmCrossPromoPopUp(GameScene scene, PromoGame game, CallbackVoid callback)
    {
        FarmCrossPromoPopUp.createPopUp(scene, game, callback);
    }
    public static void showPromo(GameScene scene, CallbackVoid callback)
    {
        PromoGame gameByCustomId = Api.Instance.promoGames.getGameByCustomId(customId);
        if (gameByCustomId != null)
        {
            showFarmCrossPromoPopUp(scene, gameByCustomId, callback);
        }
        else
        {
            callback.Invoke();
        }
    }

    public static bool hasGame()
    {
        var gameByCustomId = Api.Instance.promoGames.getGameByCustomId(customId);
        return gameByCustomId != null;
    }

public static void miniRoute(GameScene scene, MiniRouteParams args, CallbackVoid callback)
    {
        // 28800000 ms is 8 hours since the popup's recorded timestamp.
        bool popupDelayPassed = TimeUtilsMS.Now - FarmCrossPromoPopUp.popupTimestamp >= 28800000L;
        int playerNextLevel = LevelManager.Instance.playerNextLevel;
        bool levelReached = playerNextLevel >= 17;

        PromoGame farmCrossPromoGame = Api.Instance.promoGames.getGameByCustomId(customId);
        bool gameInstalled = false;
        if (farmCrossPromoGame != null)
        {
            gameInstalled = IsPackageInstalled.isPackageInstalled(farmCrossPromoGame.package);
        }

        // All checks must pass.
        if (!promo_shown && args.freshStart && popupDelayPassed && levelReached && !gameInstalled && hasGame())
        {
            promo_shown = true;
            showPromo(scene, callback);
        }
        else
        {
            callback.Invoke();
        }
    }
}
