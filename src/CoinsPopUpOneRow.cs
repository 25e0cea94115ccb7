/*
 * Fills one coins shop row in one of two modes: createRow from a CoinsPurchase, or createPackRow
 * from a CoinsPackPurchase that carries a bonus gift. Each mode keeps its own purchase object and
 * wires the price button to its own handler, which raises signalCoinsClick or signalCoinsPackClick
 * with that object. Optional fields are null-checked, so the same script works on prefabs that
 * lack them.
 */
using System;
using UnityEngine;

public class CoinsPopUpOneRow : MonoBehaviour
{
    public CandyLabel coinsQuantity;
    public CandyButton priceButton;
    public GGButton livesButton;
    public GGButton stickerButton;
    public CandyLabel offerTitle;
    public Transform offerLabel;
    public Transform ulivesLabel;
    public CandyLabel ulivesTitle;
    public CoinsPacksBoosterPanel boosterPanel;

    [NonSerialized]
    public SignalCoinsPuchase signalCoinsClick = new SignalCoinsPuchase();

    public Signal<CoinsPackPurchase> signalCoinsPackClick = new Signal<CoinsPackPurchase>();

    private CoinsPackPurchase coinsPackPurchase;

    CoinsPurchase purchase_info;
    public UI2DSprite coinsPackIcon;
    public void createRow(CoinsPurchase purchaseInfo)
    {
        purchase_info = purchaseInfo;
        coinsQuantity.text = NumbersFormat.formatLongNumber(purchaseInfo.coinsQuantity);

        // A printed coin label wider than 150 units would crowd the unlimited-lives badge, so the
        // badge is moved to x = 115 before its visibility is set.
        if (coinsQuantity.uilabel.printedSize.x > 150)
        {
            moveLivesToTheRight();
        }

        if (offerTitle != null && offerLabel != null)
        {
            if (purchaseInfo.offer == CoinsPurchase.Offer.BestOffer)
                offerTitle.text = Translation._("Best value");
            else if (purchaseInfo.offer == CoinsPurchase.Offer.MostPopular)
                offerTitle.text = Translation._("Popular");
            else
                offerLabel.gameObject.SetActive(false);
        }

        // The badge is shown only when ulives is above zero and its title exists, with ulives
        // formatted by the task manager's minutes formatter; in every other case it is hidden.
        if (ulivesLabel != null)
        {
            if (purchaseInfo.ulives > 0 && ulivesTitle != null)
            {
                ulivesTitle.text = TaskManager.formatTimeMinutesWithoutZeroMinutes(purchaseInfo.ulives);
                ulivesLabel.gameObject.SetActive(true);
            }
            else
                ulivesLabel.gameObject.SetActive(false);
        }
        priceButton.buttonText = purchaseInfo.product.price.ToString();
        // The lives and sticker buttons, when present, buy the same purchase as the price button.
        priceButton.signalOnClick.AddListener(onPriceButtonClick);
        if (livesButton != null)
            livesButton.signalOnClick.AddListener(onPriceButtonClick);

        if (stickerButton != null)
            stickerButton.signalOnClick.AddListener(onPriceButtonClick);
    }

    public void createPackRow(CoinsPackPurchase coinsPackPurchaseInit)
    {
        // A pack without a purchase leaves the row untouched.
        if (coinsPackPurchaseInit.purchase == null) return;

        this.coinsPackPurchase = coinsPackPurchaseInit;

        // The price, click handler, title and icon are set only when the gift has boosters and
        // boosterPanel is assigned; otherwise only the coin amount, or nothing at all, is filled
        // in. The price is looked up by product id rather than read from the purchase object.
        var bonusGift = coinsPackPurchase.purchase.gift;
        if (bonusGift != null)
        {
            coinsQuantity.text = NumbersFormat.formatLongNumber(bonusGift.coins);
            if (boosterPanel != null && bonusGift.boosters != null)
            {
                boosterPanel.init(bonusGift.boosters);
                priceButton.buttonText =
                    ProductId.priceById(coinsPackPurchase.purchase.id).ToString();
                priceButton.signalOnClick.AddListener(onCoinsPackButtonClick);

                if (coinsPackPurchase.name != null && this.offerTitle != null)
                {
                    offerTitle.text = coinsPackPurchase.name;
                }

                if (coinsPackPurchase.iconId != null && coinsPackIcon != null)
                {
                    var icon = GlobalIconStorage.Instance.coinsStorage.getIcon(coinsPackPurchase.iconId);
                    // A null icon keeps whatever sprite coinsPackIcon already shows.
                    if (icon != null)
                    {
                        coinsPackIcon.sprite2D = icon;
                    }
                }
            }
        }
    }

    private void moveLivesToTheRight()
    {
        if (ulivesLabel != null)
            ulivesLabel.localPosition = new Vector2(115, ulivesLabel.localPosition.y);
    }

    void onPriceButtonClick()
    {
        signalCoinsClick.Invoke(purchase_info);
    }

    void onCoinsPackButtonClick()
    {
        signalCoinsPackClick.Invoke(coinsPackPurchase);
    }
}
