/*
 * Checks push-notification permission past level 3 on passes that are not a fresh start; the
 * permission route then continues the chain.
 */
using UnityEngine;

public class PushMiniRoute
{
  //-----------------------------------------------------------------
  public static void miniRoute(GameScene scene, MiniRouteParams args, CallbackVoid callback)
  {
    if (LevelManager.Instance.playerNextLevel > 3 && !args.freshStart)
    {
      PushPermissionRoute.checkPushPermissions(scene, callback);
    }
    else
      callback.Invoke();
  }
}
