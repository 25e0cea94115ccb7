/*
 * Points the generic custom cross-promo flow at one promo game id. It supplies the popup, the
 * storage key for the last-shown time, the minimum level and the interval between showings.
 */
using UnityEngine;

public class CustomBlastCrossPromoRoute : CustomCrossPromoRouteBase
{
  public CustomBlastCrossPromoRoute(string gameId) : base(gameId)
  {
  }

  //-----------------------------------------------------------------
  protected override int showPopUpDeltaTimeMs()
  {
    // 1296 * 100000 = 129,600,000 ms, i.e. 36 hours must pass since the stored timestamp before
    // the popup may show again.
    return 1296 * 100000;
  }
  
  //-----------------------------------------------------------------
  protected override string popupTimeStampStorage()
  {
    return "BlastCrossPromoPopUpTimestamp";
  }

  //-----------------------------------------------------------------
  protected override int appropriateLevel()
  {
    // The base compares the player's next level with >= against this, so the popup needs next
    // level 17 or later.
    return 17;
  }

  //-----------------------------------------------------------------
  protected override void showCrossPromoPopUp(GameScene scene, PromoGame game, CallbackVoid callback)
  {
    BlastCrossPromoPopUp.createPopUp(scene, game, callback);
  }

  //-----------------------------------------------------------------
  public override bool miniRoute(GameScene scene, MiniRouteParams args, CallbackVoid callback)
  {
    // Runs the base checks on this instance, so the overrides above take effect.
    return startMiniRoute(scene, args, callback);
  }
}
