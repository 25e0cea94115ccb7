/*
 * Asks mid-range players to like the game's social page. miniRoute shows the popup at most once,
 * marking it shown before it opens. It shows only on passes that are not a fresh start and when
 * neither the invite nor the rate popup was just shown. Accepting marks the game liked, opens the
 * page in the app when available or else in the browser, and ends the route. Declining just ends
 * it.
 */
using UnityEngine;

public class LikeMiniRoute
{
  private GameScene _scene;
  private CallbackVoid _callback;

  private LikeMiniRoute() {}

  //-----------------------------------------------------------------
  private void onEnd()
  {
    // Clearing the callback means the chain continues once even if both popup actions fire.
    if (_callback != null)
    {
      _callback.Invoke();
      _callback = null;
      _scene = null;
    }
  }

  //-----------------------------------------------------------------
  private void startLike()
  {
    LikeGamePopUp.markLiked();
    openGroup("100000000000001");
    onEnd();
  }

  //-----------------------------------------------------------------
  public static void openGroup(string group_id)
  {
    // The app link is used when its URL scheme can be opened or the app package is installed;
    // otherwise the web page opens.
    if (IsPackageInstalled.canUseUrlSchema("fb://") ||
      IsPackageInstalled.isPackageInstalled("com.facebook.katana"))
    {
      Application.OpenURL("fb://page/" + group_id);
    }
    else
      Application.OpenURL("https://www.facebook.com/" + group_id + "/");
  }
  
  //-----------------------------------------------------------------
  public static void openGameGroup()
  {
    openGroup("100000000000001");
  }

  //-----------------------------------------------------------------
  private void start()
  {
    LikeGamePopUp.create(_scene, onEnd, startLike);
  }

  //-----------------------------------------------------------------
  public static bool isTimeToShow(MiniRouteParams args)
  {
    var playerLevelNumber = LevelManager.Instance.playerNextLevel;
    // The next level must be in 16..49, and the popup must never have been shown or liked.
    if (!args.freshStart 
      && !args.inviteFriendsPopUpWasJustShown
      && !args.rateGamePopUpWasJustShown
      && playerLevelNumber >= 16 
      && playerLevelNumber < 50
      && !LikeGamePopUp.isShown() 
      && !LikeGamePopUp.isLiked())
      return true;

    return false;
  }

  //-----------------------------------------------------------------
  public static void startLikeRoute(GameScene scene, CallbackVoid callback)
  {
    LikeMiniRoute route = new LikeMiniRoute();
    route._scene = scene;
    route._callback = callback;

    route.start();
  }

  //-----------------------------------------------------------------
  public static void miniRoute(GameScene scene, MiniRouteParams args, CallbackVoid callback)
  {
    if (isTimeToShow(args))
    {
      // Lets later steps in the same pass skip.
      args.likePopUpWasJustShown = true;
      // Marked before showing, so isShown blocks every later showing even if the popup is
      // dismissed.
      LikeGamePopUp.markShown();
      LikeMiniRoute.startLikeRoute(scene, callback);
    }
    else
      callback.Invoke();
  }
}
