/*
 * Runs one of three friend flows: the invite prompt, sending lives or asking for lives. Each call
 * builds a route object holding scene, callback and mode. Invite shows its prompt at once. The
 * lives modes first require a social login, and after a fresh login they end without showing
 * anything. onEnd is the single exit: it invokes the callback once and drops the scene. The two
 * mini routes decide when to show. The lives route runs on a fresh start when requests allow it.
 * The invite route runs after a won level, subject to a launch-gap rule.
 */
using UnityEngine;

public class InviteFriends
{
  enum Mode
  {
    Invite,
    SendLives,
    AskLives,
  };

  private GameScene _scene;
  private CallbackVoid _callback;
  /// <summary>
  /// Set in startRoute before start reads it.
  /// </summary>
  private Mode _mode;

  private InviteFriends() {}

  //-----------------------------------------------------------------
  private void onEnd()
  {
    // Clearing the callback makes a second close or finish event from the same popup do nothing.
    if (_callback != null)
    {
      _callback.Invoke();
      _callback = null;
      _scene = null;
    }
  }

  //-----------------------------------------------------------------
  private void showInvitePopUp(FriendListPopUp.Mode mode)
  {
    FriendListPopUp.Params params_ = new FriendListPopUp.Params();
    params_.mode = mode;

    FriendListPopUp.createPopUp(_scene, params_, popup =>
    {
      // Closing and finishing both end the route; only the first one continues the chain.
      popup.signalOnClose.AddListener(()=>
      {
        onEnd();
      });
      popup.signalOnInviteFinished.AddListener(()=>
      {
        onEnd();
      });
    });
  }

  //-----------------------------------------------------------------
  private void showInvitePopUp()
  {
    AnalyticsManager.Instance.logInviteFriendsAction(AnalyticsManager.InviteReferrer.Invite_Friends_Popup,
      AnalyticsManager.InviteType.Invite_Promt_Opened);
    
    InviteFriendsPopUp.create(_scene, 500, 
      onInviteFriendsClick, onEnd);
  }

  //-----------------------------------------------------------------
  private void onInviteFriendsClick()
  {
    AnalyticsManager.Instance.logInviteFriendsAction(AnalyticsManager.InviteReferrer.Invite_Friends_Popup,
      AnalyticsManager.InviteType.Invite_Clicked);
    
    // The share result is not awaited; the route ends one second later whatever the user does.
    showNativeInviteFriends();
    EachSecond.waitSeconds(1, onEnd);
  }

  //-----------------------------------------------------------------
  private void performAction()
  {
    if (_mode == Mode.AskLives)
    {
      showInvitePopUp(FriendListPopUp.Mode.AskLives);
    }
    else if (_mode == Mode.SendLives)
    {
      showInvitePopUp(FriendListPopUp.Mode.SendLives);
    }
    else
    {
      // start already routes Invite mode elsewhere, so only the lives modes arrive here; this
      // branch just ends the route.
      onEnd();
    }
  }

  //-----------------------------------------------------------------
  private void performActionAfterLogIn()
  {
    //  Не звать popup приглашения после логина
    onEnd();
  }

  //-----------------------------------------------------------------
  private void startSocialLogIn()
  {
    // Login completes through performActionAfterLogIn, so the friend list is reached only by a
    // later call made while logged in.
    SocialLoginRoute.start(_scene, performActionAfterLogIn);
  }

  //-----------------------------------------------------------------
  private void startMainRoute()
  {
    if (ApiAuth.Instance.isSocialLoggedIn)
      performAction();
    else
      startSocialLogIn();
  }

  //-----------------------------------------------------------------
  private void start()
  {
    if (_mode == Mode.Invite)
      showInvitePopUp();
    else
      startMainRoute();
  }

  //-----------------------------------------------------------------
  private static void startRoute(InviteFriends.Mode mode, GameScene scene, CallbackVoid callback)
  {
    InviteFriends route = new InviteFriends();
    route._scene = scene;
    route._callback = callback;
    route._mode = mode;

    route.start();
  }

  //-----------------------------------------------------------------
  public static void showInviteFriends(GameScene scene, CallbackVoid callback)
  {
    startRoute(Mode.Invite, scene, callback);
  }
  
  //-----------------------------------------------------------------
  public static void showNativeInviteFriends()
  {
    NativeShare.Share(Translation._("Hi! I have found a great match-3 game. There are a lion, zebra, elephant, giraffe and other amazing animals in the zoo.")
      + "\nhttps://zoo-cdn.example/m3/zoo/api/g/zoogame/invite");
  }

  //-----------------------------------------------------------------
  public static void showAskLives(GameScene scene, CallbackVoid callback)
  {
    startRoute(Mode.AskLives, scene, callback);
  }

  //-----------------------------------------------------------------
  //-----------------------------------------------------------------
  public static void showSendLivesForFriends(GameScene scene, CallbackVoid callback)
  {
    startRoute(Mode.SendLives, scene, callback);
  }

  //-----------------------------------------------------------------
  private static bool isTimeToShow(MiniRouteParams args)
  {
    // True only after a won level on a pass that is not a fresh start, when neither the rate nor
    // the like popup was shown in the same pass.
    bool returnedFromLevel = (!args.freshStart && args.hasJustWonLevel
      && !args.rateGamePopUpWasJustShown && !args.likePopUpWasJustShown);

    bool playedEnough = LevelManager.Instance.playerNextLevel >= 14;
    bool enoughLaunches = true;
    
    int currentLaunch = Api.Instance.currentPlayer.launch;
    int lastShownLaunch = InviteFriendsPopUp.getLastShownLaunch();

    // 0 means the prompt was never shown, so no launch gap is required.
    if (lastShownLaunch != 0)
    {
      var isInvited = InviteFriendsPopUp.isInvited();
      
      // Example: at launch 30, last shown at 20 and not invited, the gap of 10 is below 15, so not
      // yet; at launch 35 it passes.
      int launchesAfterLast = currentLaunch - lastShownLaunch;

      // The required gap grows with the launch count and is larger once the player has invited;
      // from launch 100 on it is 55 either way.
      if (currentLaunch < 20)
      {
        if (isInvited)
          enoughLaunches = launchesAfterLast >= 13;
        else
          enoughLaunches = launchesAfterLast >= 8;
      }
      else if (currentLaunch < 50)
      {
        if (isInvited)
          enoughLaunches = launchesAfterLast >= 25;
        else
          enoughLaunches = launchesAfterLast >= 15; 
      }
      else if (currentLaunch < 100)
      {
        if (isInvited)
          enoughLaunches = launchesAfterLast >= 45;
        else
          enoughLaunches = launchesAfterLast >= 25;
      }
      else
      {
        enoughLaunches = launchesAfterLast >= 55;
      }
    }

    return returnedFromLevel && playedEnough && enoughLaunches;
  }
  
  //-----------------------------------------------------------------
  public static void miniRouteLives(GameScene scene, MiniRouteParams args, CallbackVoid callback)
  {
    if (args.freshStart && RequestsManager.Instance.isTimeToSendLives())
    {
      // Recorded before the route starts, regardless of how the player leaves it.
      RequestsManager.Instance.sendLivesShown();
      InviteFriends.showSendLivesForFriends(scene, callback);
    }
    else
      callback.Invoke();
  }

  //-----------------------------------------------------------------
  public static void miniRouteInvite(GameScene scene, MiniRouteParams args, CallbackVoid callback)
  {
    if (isTimeToShow(args))
    {
      // LikeMiniRoute reads this flag, so the like popup skips this pass when it runs after this
      // step.
      args.inviteFriendsPopUpWasJustShown = true;
      InviteFriends.showInviteFriends(scene, callback);
    }
    else
      callback.Invoke();
  }
}
