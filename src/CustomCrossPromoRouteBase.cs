/*
 * Decides whether and when to show one custom cross-promo game. Subclasses supply the interval,
 * the storage key for the last-shown time, the minimum level and the popup. startMiniRoute runs
 * shouldShowPromo; if it passes, showPromo records the current time and opens the popup with the
 * caller's callback. If it fails, the callback is invoked at once and false is returned. The base
 * defaults are a zero interval, level zero and a popup that does nothing.
 */
using UnityEngine;

public class CustomCrossPromoRouteBase
{
  private string gameId;

  public CustomCrossPromoRouteBase(string gameId)
  {
    this.gameId = gameId;
  }
  
  //-----------------------------------------------------------------
  protected virtual int showPopUpDeltaTimeMs()
  {
    return 0;
  }

  //-----------------------------------------------------------------
  protected string customId()
  {
    return gameId;
  }

  //-----------------------------------------------------------------
  private long popupTimestamp
  {
    get
    {
      // Reads 0 before the first showing, so Now minus it is the whole clock value and the
      // interval check passes.
      return KeyValue.readLong( popupTimeStampStorage(), 0);
    }
    set
    {
      // With no storage key the time is not written.
      if (!string.IsNullOrEmpty(popupTimeStampStorage()))
        KeyValue.writeLong(popupTimeStampStorage(), value);
    }
  }
  
  //-----------------------------------------------------------------
  protected virtual string popupTimeStampStorage()
  {
    return null;
  }
  
  //-----------------------------------------------------------------
  protected virtual int appropriateLevel()
  {
    return 0;
  }

  //-----------------------------------------------------------------
  protected virtual void showCrossPromoPopUp(GameScene scene, PromoGame game, CallbackVoid callback)
  {
  }

  //-----------------------------------------------------------------
  protected virtual bool shouldShowPromo(MiniRouteParams args)
  {
    // Example for the blast route: a showing 40 hours ago gives 144,000,000 ms, which meets the
    // 129,600,000 ms interval.
    bool isTimeToShow = TimeUtilsMS.Now - popupTimestamp >= showPopUpDeltaTimeMs();
    
    var playerLevelNumber = LevelManager.Instance.playerNextLevel;
    bool isLevelNumberOK = playerLevelNumber >= appropriateLevel();
    
    var blastGame = Api.Instance.promoGames.getGameByCustomId(customId());
    bool installed = false;
    // If the id has no game, installed stays false; hasGame then fails the check anyway.
    if (blastGame != null)
      installed = IsPackageInstalled.isPackageInstalled(blastGame.package);
    
    // All five conditions must hold, so the popup is considered only on passes flagged as a fresh
    // start.
    if (args.freshStart 
      && isTimeToShow
      && isLevelNumberOK 
      && !installed
      && hasGame())
      return true;
    
    return false;
  }
  
  //-----------------------------------------------------------------
  public bool hasGame()
  {
    var promo = Api.Instance.promoGames.getGameByCustomId(customId());
    return promo != null;
  }

  //-----------------------------------------------------------------
  public void showPromo(GameScene scene, CallbackVoid callback)
  {
    PromoGame promo = Api.Instance.promoGames.getGameByCustomId(customId());
    
    if (promo!= null)
    {
      // Stamped before the popup opens, so the interval restarts even if the player closes it at
      // once.
      popupTimestamp = TimeUtilsMS.Now;
      showCrossPromoPopUp(scene, promo, callback);
    }
    else
      callback.Invoke();
  }

  //-----------------------------------------------------------------
  protected bool startMiniRoute(GameScene scene, MiniRouteParams args, CallbackVoid callback)
  {
    if (shouldShowPromo(args))
    {
      showPromo(scene, callback);
      return true;
    }
      
    // Invoked here so a declining handler still continues the chain; CustomCrossPromoRoute drops
    // these calls while it keeps searching.
    callback.Invoke();
    return false;
  }

  //-----------------------------------------------------------------
  public virtual bool miniRoute(GameScene scene, MiniRouteParams args, CallbackVoid callback)
  {
    var miniRoute = new CustomCrossPromoRouteBase(string.Empty);
    return miniRoute.startMiniRoute(scene, args, callback);
  }
}
