/*
 * Offers a free hour of unlimited lives to players returning after a long absence. miniRoute needs
 * the device online and isTimeForULives to pass. The route object then holds the scene and
 * callback while the popup is open. Accepting queues an unlimited-lives gift action for the server
 * and ends the route.
 */
using UnityEngine;

public class FreeULivesRoute
{
  private GameScene _scene;
  private CallbackVoid _callback;

  /// <summary>
  /// 12*60*60*6*1000 = 259,200,000 ms, i.e. 72 hours. It is used both for the gap since the last
  /// launch and for the gap since unlimited lives last started.
  /// </summary>
  private const long SINCE_LAST_LAUNCH = (long)12 * 60 * 60 * 6 * 1000;
  private const int GIVE_HOURS = 1;

  private FreeULivesRoute() {}

  //-----------------------------------------------------------------
  private void onEnd()
  {
    // Clearing the callback makes repeat calls do nothing, so the caller continues at most once.
    if (_callback != null)
    {
      _callback.Invoke();
      _callback = null;
      _scene = null;
    }
  }

  //-----------------------------------------------------------------
  private void start()
  {
    FreeUlivesPopUp.create(_scene, GIVE_HOURS, getLives, null);
  }

  //-----------------------------------------------------------------
  private void getLives()
  {
    BonusGift gift = new BonusGift();
    // GIVE_HOURS in ms: 1 hour gives 3,600,000.
    gift.unlimitedLivesTime = (long)GIVE_HOURS * 60 * 60 * 1000;
    
    var action = new UnlimitedLivesGiftAction();
    // Stored in server time so the queued action uses the server's clock.
    action.transactionTime = Api.Instance.clientTimeToServer(TimeUtilsMS.Now);
    action.gift = gift;
    
    ApiPendingActions.Instance.addAction(action);
    
    onEnd();
  }

  //-----------------------------------------------------------------
  public static bool isTimeForULives()
  {
    if (LifeManager.Instance.isUnlimitedLives())
      return false;

    // Players whose next level is below 16 never get the offer.
    if (LevelManager.Instance.playerNextLevel < 16)
      return false;
    
    Player player = Api.Instance.currentPlayer;
    long launch_time = Api.Instance.serverTimeToClient(player.previousLaunch);
    long since_last_launch = TimeUtilsMS.Now - launch_time;
    
    long since_last_ulives = TimeUtilsMS.Now - Api.Instance.serverTimeToClient(player.unlimitedLifesStartTime);

    // Both gaps must exceed 72 hours. For example, a last launch 80 hours ago with unlimited lives
    // started 50 hours ago still returns false.
    if (since_last_launch > SINCE_LAST_LAUNCH && since_last_ulives > SINCE_LAST_LAUNCH)
      return true;

    return false;
  }

  //-----------------------------------------------------------------
  public static void startULivesRoute(GameScene scene, CallbackVoid callback)
  {
    FreeULivesRoute route = new FreeULivesRoute();
    route._scene = scene;
    route._callback = callback;
    
    route.start();
  }

  //-----------------------------------------------------------------
  public static void miniRoute(GameScene scene, MiniRouteParams args, CallbackVoid callback)
  {
    if (!ApiOnline.isOnline)
    {
      callback.Invoke();
      return;
    }
    
    if (!isTimeForULives())
      callback.Invoke();
    else
      startULivesRoute(scene, callback);
  }
}
