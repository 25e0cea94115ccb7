/*
 * Handles starting a level with a life, or just showing the lives popup. Each instance runs one
 * route at a time: _last_callback marks it busy and callCallback ends it. In use-life mode a life
 * is taken if possible. Otherwise the popup offers asking friends, buying a refill, a rewarded
 * video or inviting. Refill and video re-run the default action, so a use-life request retries.
 * Closing the popup with no lives left tries the custom cross promo, then the generic one, before
 * reporting false.
 */
using UnityEngine;

public class LivesRoute
{
  public class Params
  {
    public bool useLife;
    public bool showPopUp;
  }

  private readonly GameScene _scene;
  /// <summary>
  /// Non-null while a route runs; callCallback clears it.
  /// </summary>
  private CallbackSuccess _last_callback;
  private Params _params;

  public LivesRoute(GameScene scene)
  {
    _scene = scene;
  }

  private void startRoute(Params route_params, CallbackSuccess callback)
  {
    // A second start while busy fails at once and leaves the running route untouched.
    if (_last_callback != null)
    {
      callback(false);
      return;
    }

    _last_callback = callback;
    _params = route_params;
    
    makeDefaultAction();
  }

  //-----------------------------------------------------------------
  public void startShowLifePopUpRoute(CallbackSuccess callback)
  {
    var routeParams = new Params();
    routeParams.showPopUp = true;
    
    startRoute(routeParams, callback);
  }

  //-----------------------------------------------------------------
  public void startUseLifeRoute(CallbackSuccess callback)
  {
    var routeParams = new Params();
    routeParams.useLife = true;
    
    startRoute(routeParams, callback);
  }

  //-----------------------------------------------------------------
  private void makeDefaultAction()
  {
    if (_params.useLife)
      tryToUseLife();
    else
      showLivesPopUp();
  }

  //-----------------------------------------------------------------
  private void tryToUseLife()
  {
    // The popup appears only when no life can be taken; the callback then waits for the player's
    // choice.
    bool successUseLife = LifeManager.Instance.useLife();
    if (successUseLife)
      success();
    else
      showLivesPopUp();
  }
  
  //-----------------------------------------------------------------
  private void showLivesPopUp()
  {
    LivesPopUp.createPopUp(_scene, (popup) =>
    {
      // Every popup action calls back into this object, which keeps _params and _last_callback
      // until one of them finishes the route.
      popup.signalAskLivesClick.AddListener(onAskLivesClick);
      popup.signalRefillLivesClick.AddListener(onRefillClick);
      popup.signalOnClose.AddListener(showPromoOnLifeClose);
      popup.signalShowRewardedClick.AddListener(showRewardedVideo);
      popup.signalInviteFriendsClick.AddListener(onInviteFriendsClick);
    });
    AnalyticsManager.Instance.logOpenLivesPopUp();
  }

  //-----------------------------------------------------------------
  private void onAskLivesClick()
  {
    // When the ask flow ends, the lives popup opens again with fresh listeners.
    InviteFriends.showAskLives(_scene, showLivesPopUp);
  }

  //-----------------------------------------------------------------
  private void onInviteFriendsClick()
  {
    AnalyticsManager.Instance.logInviteFriendsAction(AnalyticsManager.InviteReferrer.Lives_Popup,
      AnalyticsManager.InviteType.Invite_Clicked);
    InviteFriends.showNativeInviteFriends();
    // Reports success after sharing, though no life was used.
    success();
  }
  
  //-----------------------------------------------------------------
  private void showPromoOnLifeClose()
  {
    AnalyticsManager.Instance.logCloseLivesPopUp();
    // Example: closing with 0 lives and no way to start a level shows a promo; with lives left but
    // still unable to start, the route just cancels.
    bool noLivesCharged = LifeManager.Instance.lifeQuantity == 0;

    if (LifeManager.Instance.canStartLevel())
      cancel();
    else if (noLivesCharged)
      choosePromo();
    else
      cancel();
  }
  
  //-----------------------------------------------------------------
  private void choosePromo()
  {
    // False means no custom game matched and cancel was not called, so the generic promo takes
    // over and ends the route.
    bool success = CustomCrossPromoRoute.showPromoForLifes(_scene, cancel);
    if (!success)
      CrossPromoRoute.showPromo(_scene, cancel);
  }
  
  //-----------------------------------------------------------------
  private void onRefillClick()
  {
    InnerProduct innerProduct = LifeManager.Instance.refillLivesProduct;
    BuyInnerProductRoute.Params buyParams = new BuyInnerProductRoute.Params(RefererCategory.LivesPopUp);
    buyParams.immediateTransaction = true;
    
    _scene.buyInnerProductRoute.startBuyInnerProductRoute(innerProduct, buyParams, (success) =>
    {
      if (!success)
        showLivesPopUp();
      else
      {
        LifeManager.Instance.makeLivesFull();
        // In use-life mode the default action runs again and tries to take a life from the
        // refilled stock.
        if (_params.useLife)
          makeDefaultAction();
        else
          cancel();
      }
    });
  }

  //-----------------------------------------------------------------
  private void showRewardedVideo()
  {
    RewardedAds.Instance.showVideo((success) =>
    {
      if(success)
      {
        // After a returned life, a use-life route tries again, and a popup route reopens the
        // popup.
        LifeManager.Instance.returnLife();
        makeDefaultAction();
      }
      else
      {
        showLivesPopUp();
      }
    });
  }

  //-----------------------------------------------------------------
  private void cancel()
  {
    callCallback(false);
  }

  //-----------------------------------------------------------------
  private void success()
  {
    callCallback(true);
  }

  //-----------------------------------------------------------------
  private void callCallback(bool success)
  {
    // The callback runs before the state is cleared.
    if (_last_callback != null)
      _last_callback.Invoke(success);

    _last_callback = null;
    _params = null;
  }

  //-----------------------------------------------------------------
  public static bool canUseLife()
  {
    return LifeManager.Instance.canStartLevel();
  }

  //-----------------------------------------------------------------
  public static void returnLife()
  {
    LifeManager.Instance.returnLife();
  }
}
