/*
 * Accepts the player's pending payments with the server one at a time, showing a success window
 * for each product that needs one. Starting moves the whole list into a private queue and empties
 * the player's list. Then each accept failure, window close or skip calls
 * processNextPendingPayment until the queue is empty, which reports success. A busy guard refuses
 * a second start. The mini-route form runs the route and continues the chain whatever the outcome.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ProcessPendingPaymentsRoute
{
  private readonly GameScene _scene;
  private CallbackSuccess _last_callback;
  private Queue<PendingPayment> _pending_payments;

  public ProcessPendingPaymentsRoute(GameScene scene)
  {
    _scene = scene;
  }

  //-----------------------------------------------------------------
  public void startProcessPendingPaymentsRoute(CallbackSuccess callback)
  {
    if (_last_callback != null)
    {
      callback(false);
      return;
    }

    _last_callback = callback;

    Player player = Api.Instance.currentPlayer;
    // Copied, and the player's list replaced, before processing, so payments arriving during the
    // run land in the new list rather than this queue.
    _pending_payments = new Queue<PendingPayment>(player.pendingPayments);
    player.pendingPayments = new List<PendingPayment>();
    
    processNextPendingPayment();
  }

  //-----------------------------------------------------------------
  private void processNextPendingPayment()
  {
    // An empty queue, including an empty list at start, ends the route as a success.
    if (_pending_payments.Count == 0)
    {
      success();
      return;
    }

    PendingPayment pending_payment = _pending_payments.Dequeue();
    acceptPayment(pending_payment);
  }

  //-----------------------------------------------------------------
  private void acceptPayment(PendingPayment payment_info)
  {
    _scene.loading.show();

    ApiPayments.Instance.acceptPaymentId(payment_info, (success) =>
    {
      _scene.loading.hide();
      if (success)
        showResultWindow(payment_info);
      else
        processNextPendingPayment();
    });
  }

  //-----------------------------------------------------------------
  private void showResultWindow(PendingPayment payment_info)
  {
    PaymentConfirmationInfo confirmationInfo = PaymentsManager.Instance.getConfirmationInfo(payment_info.productId);
    // When true no window opens and the next payment follows at once.
    bool needConfirmation = confirmationInfo == null || confirmationInfo.confirmationType == PaymentConfirmationInfo.ConfirmationType.NoConfirm;

    if (needConfirmation)
    {
      if (confirmationInfo == null)
        Debug.LogError("No confirmation for purchase=" + payment_info.productId);
      
      processNextPendingPayment();
    }
    else
    {
      PurchasePopUp.Params popupParams = new PurchasePopUp.Params();
      popupParams.info = confirmationInfo;
      popupParams.status = PurchasePopUp.Status.Success;
	  
      PurchasePopUp.createPopUp(_scene, popupParams, (popup) =>
      {
        // Either close or continue moves on to the next payment.
        popup.signalOnClose.AddListener(processNextPendingPayment);
        popup.signalContinueClick.AddListener(processNextPendingPayment);
      });
    }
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

    // Cleared after the callback so the start guard frees up.
    _last_callback = null;
  }
  
  //-----------------------------------------------------------------
  public static void miniRoute(GameScene scene, MiniRouteParams args, CallbackVoid callback)
  {
    // The success flag is ignored; the chain always continues.
    scene.processPendingPaymentsRoute.startProcessPendingPaymentsRoute((bool success) =>
    {
      callback.Invoke();
    });
  }
}
