/*
 * Shows the generic cross-promo popup with the full promo list, but only when the promo source has
 * a "popup" entry. miniRoute is the chained step: it shows the popup on a fresh start once no
 * levels remain. A static flag limits this to one showing per process. Every path either invokes
 * the callback or hands it to the popup.
 */
using UnityEngine;

public class CrossPromoRoute
{
  /// <summary>
  /// Set before the popup opens, so any later miniRoute call in the same process goes straight to
  /// the callback.
  /// </summary>
  private static bool promo_shown = false;

  //-----------------------------------------------------------------
  private static void showPromoPopUp(GameScene scene, CallbackVoid callback)
  {
    var promo_games = Api.Instance.promoGames.getAllPromos();
    CrossPromoPopUp.createPopUp(scene, promo_games, callback);
  }

  //-----------------------------------------------------------------
  public static bool hasPromoInfo()
  {
    var promo = Api.Instance.promoGames.getPromo("popup");
    return promo != null;
  }

  //-----------------------------------------------------------------
  public static void showPromo(GameScene scene, CallbackVoid callback)
  {
    if (hasPromoInfo())
      showPromoPopUp(scene, callback);
    else
      callback.Invoke();
  }

  //-----------------------------------------------------------------
  public static void showPromoButton(GameScene scene, CrossPromoButton button)
  {
    PromoGame promo = Api.Instance.promoGames.getPromo("bottom");
    if (promo!= null)
    {
      button.gameObject.SetActive(true);
      button.button.signalOnClick.AddListener(() =>
      {
        // The button's popup gets an empty callback, so closing it continues no route.
        showPromoPopUp(scene, delegate {});
      });
    }
    else
      button.gameObject.SetActive(false);
  }

  //-----------------------------------------------------------------
  public static void miniRoute(GameScene scene, MiniRouteParams args, CallbackVoid callback)
  {
    if (!promo_shown && LevelManager.Instance.isNoMoreLevel() && args.freshStart)
    {
      promo_shown = true;
      showPromo(scene, callback);
    }
    else
      callback.Invoke();
  }
}
