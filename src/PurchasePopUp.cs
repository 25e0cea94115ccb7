/*
 * Shows the result of a purchase attempt. init sets the title, the product icon, a translated gift
 * line, and a status icon and text that depend on success or failure, then wires the continue
 * button. Pressing continue raises signalContinueClick and hides the pop-up. createPopUp opens the
 * prefab, runs init and then calls the caller's callback.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PurchasePopUp : PopUp
{
    public enum Status
    {
        Success,
        Fail
    }

    public class Params
    {
        public Status status;
        public PaymentConfirmationInfo info;
    }

    [NonSerialized]
    [Header("PurchasePopUp config")]
    public SignalVoid signalContinueClick = new SignalVoid();

    public GGButton continueButton;
    public UI2DSprite purchaseIcon;
    public CandyLabel purchaseLabel;
    public UI2DSprite purchaseStatusIcon;
    public CandyLabel purchaseStatusLabel;
    public List<Sprite> purchaseIconSprites = new List<Sprite>();
    public List<Sprite> purchaseStatusAllIcons = new List<Sprite>();

    void init(Params my_params)
    {
        if (my_params.status == Status.Success)
        {
            title = Translation._("Purchase success!");
        }
        else
        {
            title = Translation._("Purchase failed!");
        }

        // The icon enum's integer value indexes purchaseIconSprites, so the list order must match
        // that enum.
        purchaseIcon.sprite2D = purchaseIconSprites [(int)my_params.info.icon];

        
        // Stays "+0" when the success or fail label for this status is null.
        string gift = "+0";
        var quantity = NumbersFormat.formatLongNumber(my_params.info.quantity);
        if (my_params.status == Status.Success)
        {
            if (my_params.info.successLabel != null)
            {

                // The formatted quantity is passed under the key added_count for the translated
                // template to insert.
                gift = Translation._(myformat: my_params.info.successLabel,
                    args: new Dictionary<string, string>
                    {
                           { "added_count", quantity}
                    });
            }
        }
        else
        {
            if (my_params.info.failLabel != null)
            {
                gift = Translation._(myformat: my_params.info.failLabel,
                    args: new Dictionary<string, string>
                    {
                           { "added_count", quantity}
                    });
            }
        }

        purchaseLabel.text = gift;

        string purchaseStatusText = string.Empty;
        // Index 0 of purchaseStatusAllIcons is the success icon and index 1 the failure icon, so
        // the list needs at least two sprites.
        int purchaseStatusIconId = 0;
        if (my_params.status == Status.Success)
        {
            purchaseStatusText = Translation._("Purchase success!");
        } 
        else
        {
            purchaseStatusIconId = 1;
            purchaseStatusText = Translation._("Purchase failed!");
        }

        purchaseStatusLabel.text = purchaseStatusText;
        purchaseStatusIcon.sprite2D = purchaseStatusAllIcons[purchaseStatusIconId];

        // The listener is added inside init, so each init call adds another one.
        continueButton.signalOnClick.AddListener(onContinueButtonClick);

    }

    void onContinueButtonClick()
    {
        signalContinueClick.Invoke();
        hide();
    }

    public static void createPopUp(GameScene parent, 
                                   Params my_params, 
                                   Callback<PurchasePopUp> callback)
    {
        openPopUp<PurchasePopUp>(parent, "PurchasePopUp", delegate (PurchasePopUp popup)
        {
            popup.init(my_params);

            // The callback is called without a null check, so callers must pass one.
            callback(popup);
        });
    }
}
