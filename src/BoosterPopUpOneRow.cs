/*
 * Fills one booster offer row from a purchase record and reports price clicks with that record's
 * product. createRow sets the quantity, the popular and sale badges, the price and the icon, and
 * only then subscribes to the button, so a click can reach signalBoosterClick only after the row
 * is created.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class BoosterPopUpOneRow : MonoBehaviour
{
    public UI2DSprite boosterIcon;
    public CandyLabel Quantity;
    public CandyButton priceButton;
    public CandyLabel salePercentage;
    public Transform saleLabel;
    public CandyLabel offerTitle;
    public Transform offerLabel;
    /// <summary>
    /// Indexed by the integer value of the booster enum, so its order must follow that enum; an id
    /// past the end throws in createRow.
    /// </summary>
    public List<Sprite> boostersSprites = new List<Sprite>();

    [NonSerialized]
    public SignalBoosterPuchase signalBoosterClick = new SignalBoosterPuchase();

    BoosterPurchase purchase_info;

    public void createRow(BoosterPurchase purchaseInfo)
    {
        purchase_info = purchaseInfo;
        Quantity.text = 'x' + purchaseInfo.boosterQuantity.ToString();

        if (purchaseInfo.isPopular)
            offerTitle.text = Translation._("Popular");
        else
            offerLabel.gameObject.SetActive(false);

        // A discount of zero or less hides the sale badge; otherwise a discount of 15 shows as
        // "-15%".
        if (purchaseInfo.discount <= 0)
            saleLabel.gameObject.SetActive(false);
        else
            salePercentage.text = '-' + purchaseInfo.discount.ToString() + '%';

        priceButton.setCoinsQuantity(purchaseInfo.product.coinsPrice);
        int booster_id = (int)purchaseInfo.boosterInfo.booster;
        boosterIcon.sprite2D = boostersSprites[booster_id];

        priceButton.signalOnClick.AddListener(onPriceButtonClick);
    }

    void onPriceButtonClick()
    {
        signalBoosterClick.Invoke(purchase_info.product);
    }
}
