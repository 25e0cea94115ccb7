/*
 * Maps the "custom" promo zone to per-game handlers keyed by custom id. Zone entries are tried in
 * the order returned, and the first handler whose checks pass shows its popup. Entries without a
 * handler are skipped. A static flag stops the mini route after one success. The lives variant
 * skips the timing checks and only needs the game to exist.
 */
using System.Collections.Generic;
using UnityEngine;

public class CustomCrossPromoRoute
{
  /// <summary>
  /// A zone entry whose customId has no key here is never shown by either method.
  /// </summary>
  static readonly Dictionary<string, CustomCrossPromoRouteBase> customRoutes = new Dictionary<string, CustomCrossPromoRouteBase>()
  {
    {"dog-blast", new CustomBlastCrossPromoRoute("dog-blast")},
    {"granny-farm", new CustomFarmCrossPromoRoute("granny-farm")},
  };
  
  //-----------------------------------------------------------------
  private static bool showPromo(
    GameScene scene, 
    MiniRouteParams args, 
    CallbackVoid callback)
  {
    var promoGames = Api.Instance.promoGames.getZone("custom");
    // A candidate's miniRoute invokes the callback itself when it declines; those calls are dropped
    // while the next one is tried, so the chain goes on once: when a shown promo closes, or below.
    bool trying = true;
    foreach (var promoGame in promoGames)
    {
      if (customRoutes.ContainsKey(promoGame.customId)
        && customRoutes[promoGame.customId].miniRoute(scene, args, () => { if (!trying) callback.Invoke(); }))
      {
        trying = false;
        return true;
      }
    }
    
    callback.Invoke();
    return false;
  }

  private static bool promoShown = false;

  //-----------------------------------------------------------------
  public static bool showPromoForLifes(
    GameScene scene, 
    CallbackVoid callback)
  {
    var promoGames = Api.Instance.promoGames.getZone("custom");
    foreach (var promoGame in promoGames)
    {
      if (customRoutes.ContainsKey(promoGame.customId)
        && customRoutes[promoGame.customId].hasGame())
      {
        // Shows without the time, level or install checks, but showPromo still stamps the time,
        // which delays the next mini-route showing.
        customRoutes[promoGame.customId].showPromo(scene, callback);
        return true;
      }
    }
    
    // The callback is not invoked on this path; LivesRoute falls back to the generic cross promo
    // when it gets false.
    return false;
  }
  
  //-----------------------------------------------------------------
  public static void miniRoute(GameScene scene, MiniRouteParams args, CallbackVoid callback)
  {
    if (promoShown)
    {
      callback.Invoke();
      return;
    }
    
    // Stays false when nothing was shown, so a later call can try again.
    promoShown = showPromo(scene, args, callback);
  }
}
