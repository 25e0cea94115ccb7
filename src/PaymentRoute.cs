/*
 * Drives one real-money purchase from the store call to the server's confirmation. Starting blocks
 * the scene, and only callCallback unblocks it, so every path must end in cancel or success. A
 * canceled store result gets one troubleshooting pass and retry per route; after that it ends in a
 * network-error popup or a failure window. A completed store result is polled on the server every
 * 1.5 seconds until a status arrives, falling back to a processing notice. A finished payment is
 * settled through ProcessPendingPaymentsRoute.
 */
using Game.Api.OnlineTroubleshoot;
using UnityEngine;

public class PaymentRoute
{
  /// <summary>
  /// Seconds between transaction status checks.
  /// </summary>
  private const float WAIT_INTERVAL = 1.5f;
  /// <summary>
  /// Polling stops once checkRepeated exceeds this. That allows the first check plus five retries:
  /// six checks over 7.5 seconds of waits, then the processing notice.
  /// </summary>
  private const int WAIT_FAILED_CHECKS = 4;
  /// <summary>
  /// Reset only in callCallback, so it counts across the whole route.
  /// </summary>
  int checkRepeated = 0;

  public class Params
  {
    public InAppProduct product;
    public readonly RefererCategory referal;
    public readonly string referalId;
    
    public Params(RefererCategory referal, string referalId = "")
    {
      this.referal = referal;
      this.referalId = referalId;
    }
  }

  private readonly GameScene _scene;
  private CallbackSuccess _last_callback;
  private Params _params;
  private PaymentsManager.PaymentResult _payment_result;
  
  private bool hasTriedTroubleshooting;
  
  public PaymentRoute(GameScene scene)
  {
    _scene = scene;
  }

  //-----------------------------------------------------------------
  public void startPaymentRoute(Params route_params, CallbackSuccess callback)
  {
    if (_last_callback != null)
    {
      callback(false);
      return;
    }
    
    // Reset at each start so every purchase may troubleshoot once.
    hasTriedTroubleshooting = false;
    
    _last_callback = callback;
    _params = route_params;
    
    // Blocked until callCallback; every exit below ends there.
    _scene.blockScene();
    
    makePurchase();
  }

  //-----------------------------------------------------------------
  private void makePurchase()
  {
    tryPurchaseIteration();
  }

  //-----------------------------------------------------------------
  void troubleshootAndRepeat()
  {
    hasTriedTroubleshooting = true;
    _scene.loading.show();

    Debug.Log($"[PaymentRoute] Purchase failed, trying to fix issue");
    OnlineTroubleshoot.tryFixOnlineIssue(
      callback: isSuccess =>
      {
        _scene.loading.hide();
        Debug.Log("[PaymentRoute] Troubleshooting finished isSuccess=" + isSuccess);
        // Retried whatever the troubleshooting result. The flag blocks a second pass, so the next
        // cancel goes to the error paths.
        tryPurchaseIteration();
      }
    );
  }

  //-----------------------------------------------------------------
  void tryPurchaseIteration()
  {
    _scene.loading.show();
    
    PaymentParams paymentParams = new PaymentParams(
      _params.referal,
      _params.referalId);
      
    PaymentsManager.Instance.buyProduct(_params.product, paymentParams, result =>
    {
      _scene.loading.hide();

      if (result.canceled)
      {
        if (result.canBeTroubleshooted && !hasTriedTroubleshooting)
        {
          troubleshootAndRepeat();
          return;
        }

        // A network cancel shows the no-internet popup; any other cancel is logged and shown as a
        // failed purchase.
        if (result.canceledNetworkError)
          showNetworkError();
        else
        {
          AnalyticsManager.Instance.logRealMoneyPaymentCancel(
            result.transactionId, _params.product.id, _params.product.price, _params.product.category,
            result.storeProduct,
            _params.referal, _params.referalId);
          showResultWindow(false);
        }
      }
      else
      {
        // Kept for the server checks, which may run several times.
        _payment_result = result;
        checkTransactionFinished();
      }
    });
  }

  //-----------------------------------------------------------------
  private void notifyTransactionProcessing()
  {
    // Closing the notice ends the route as a cancel.
    TransactionProcessingPopUp.create(_scene, cancel);
  }

  //-----------------------------------------------------------------
  private void checkTransactionFinished()
  {
    _scene.loading.show();
    ApiPayments.Instance.isTransactionFinished(_payment_result, (check_success, status) =>
    {
      _scene.loading.hide();

      // A failed request or a NoInfo status falls to the retry branch below.
      if (check_success && status != ApiPayments.TransactionStatus.NoInfo)
      {
        if (status == ApiPayments.TransactionStatus.Failed)
          showResultWindow(false);
        else if (status == ApiPayments.TransactionStatus.Processing)
          notifyTransactionProcessing();
        else if (status == ApiPayments.TransactionStatus.AlreadyPurchased)
          showResultWindow(true);
        else
        {
          // Any other status goes to the pending-payments route, whose result decides success or
          // cancel.
          _scene.processPendingPaymentsRoute.startProcessPendingPaymentsRoute(success =>
          {
            if (success)
              this.success();
            else
              cancel();
          });
        }
      }
      else
      {
        if (checkRepeated > WAIT_FAILED_CHECKS)
          notifyTransactionProcessing();
        else
        {
          checkRepeated++;
          _scene.loading.show();

          EachSecond.waitSeconds(WAIT_INTERVAL, () =>
          {
            _scene.loading.hide();
            checkTransactionFinished();
          });
        }
      }
    });
  }

  //-----------------------------------------------------------------
  private void showResultWindow(bool success)
  {
    PaymentConfirmationInfo confirmationInfo = PaymentsManager.Instance.getConfirmationInfo(_params.product);
    // True when there is no info or its type is NoConfirm. In that case no popup opens and the
    // route ends directly; missing info is also logged.
    bool needConfirmation = confirmationInfo == null || confirmationInfo.confirmationType == PaymentConfirmationInfo.ConfirmationType.NoConfirm;

    if (needConfirmation)
    {
      if (confirmationInfo == null)
        Debug.LogError("No confirmation for purchase=" + _params.product.id);
      
      if (success)
        this.success();
      else
        cancel();
    }
    else
    {
      PurchasePopUp.Params popupParams = new PurchasePopUp.Params();
      popupParams.info = confirmationInfo;
      if (success)
        popupParams.status = PurchasePopUp.Status.Success;
      else
        popupParams.status = PurchasePopUp.Status.Fail;
      
      PurchasePopUp.createPopUp(_scene, popupParams, (popup) =>
      {
        if (success)
        {
          // The callback runs only for whichever of close and continue fires first, since
          // callCallback clears it.
          popup.signalOnClose.AddListener(this.success);
          popup.signalContinueClick.AddListener(this.success);
        }
        else
        {
          popup.signalOnClose.AddListener(cancel);
          popup.signalContinueClick.AddListener(cancel);
        }
      });
    }
  }

  //-----------------------------------------------------------------
  private void showNetworkError()
  {
    NoInternetPopUp.createWithCancel(_scene, cancel);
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
    if (_last_callback != null)
      _last_callback.Invoke(success);

    // Unblocked on every exit, even when no callback was set.
    _scene.unblockScene();
    
    _last_callback = null;
    _payment_result = null;
    _params = null;
    checkRepeated = 0;
  }
}
