/*
 * Sells a starter pack during a timed sale, showing its coins and boosters and starting the
 * payment flow on Buy. createPopUp calls initContent, which looks up the sale's purchase in the
 * pricelist and picks a layout state from what the gift holds. It then fills the price, old price,
 * discount and countdown. showPopUp wires a caller's callback to both the close signal and the end
 * of the payment route.
 */
using System.Collections.Generic;
using UnityEngine;
using Sources.DeveloperTools.StateLayout;

public class StarterPackPopUp : PopUp
{
    [Header("StarterPackPopUp config")]
    public CandyButton buyButton;
    public CandyLabel labelPackTitle;
    public CandyLabel labelPrice;
    public CandyLabel labelSave;
    public CandyLabel saleLabel;
    public List<BoosterButton> boosters;
    public BackwardTimer backwardTimer;
    public StateLayout purchaseModeStateLayout;

    /// <summary>
    /// Set in initContent before initLayout reads it to choose a state with or without coins.
    /// </summary>
    private bool isCoins;

    private Sale sale;

    [StateLayoutEnum]
    public enum PurchaseModeState {
        Coins,
        OneBooster,
        TwoBoosters,
        ThreeBoosters,
        CoinsAndOneBooster,
        CoinsAndTwoBoosters,
        CoinsAndThreeBoosters
    }

    private void initContent(Sale saleInfo)
    {
        sale = saleInfo;
        SaleInfo info = saleInfo.info;
        title = info.title;

        //subscribe
        signalOnClose.AddListener(onCloseClick);
        buyButton.signalOnClick.AddListener(onBuyClick);

        Purchase purchase = PricelistManager.Instance.pricelist.getPaymentPurchaseById(info.purchaseId);
        // If the purchase or its gift is missing, only an error is logged: no layout state is set
        // and the pack title is left as is. The price, discount and timer are still filled.
        if (purchase != null)
        {

            BonusGift gift = purchase.gift;
            if (gift != null)
            {
                isCoins = gift.coins > 0;
                bool isBosters = gift.boosters != null && gift.boosters.Count > 0;

                // A gift with neither coins nor boosters also lands in the coins-only branch.
                if(isCoins && isBosters) {
                    labelPackTitle.text = NumbersFormat.formatLongNumber(gift.coins) + " " + Translation._("coins") + " + " + Translation._("Boosters");
                    initLayout(gift.boosters);
                }
                else if(!isCoins && isBosters){
                    labelPackTitle.text = Translation._("Boosters");
                    initLayout(gift.boosters);
                }
                else{
                    purchaseModeStateLayout.setState(PurchaseModeState.Coins);
                    labelPackTitle.text = NumbersFormat.formatLongNumber(gift.coins) + " " + Translation._("coins");
                }

            }
            else
            {
                Debug.LogError("No benefit for purchase with id: " + info.purchaseId);
            }
        }
        else{
            Debug.LogError("No purchase for id: " + info.purchaseId);
        }

        labelPrice.text = Translation._("only:") + " " + info.getPrice();

        InAppPrice oldPrice = ProductId.priceById(info.oldPriceId);
        if (oldPrice != null)
        {
            // Filled only when the old price id resolves; otherwise labelSave keeps its prefab
            // text.
            labelSave.text = oldPrice.ToString();
        }

        saleLabel.text = TaskManager.formatDiscount(info.discount);

        backwardTimer.startTimer(saleInfo.endTime);
    }

    public void onBuyClick()
    {
        if (hideStarted)
        {
            return;
        }

        PaymentRoute.Params pr_params = new PaymentRoute.Params(RefererCategory.StarterPackPopUp, sale.info.id);
        pr_params.product = sale.info.getProduct();

        // The end signal fires whether or not the payment succeeded, and the popup hides right
        // away without waiting for it.
        parentScene.paymentRoute.startPaymentRoute(pr_params, delegate (bool success)
        {
            signalOnPurchaseEnd.Invoke();
        });

        hide();
    }

    public void onCloseClick()
    {
        if (hideStarted)
        {
            return;
        }

        hide();
    }

    private readonly SignalVoid signalOnPurchaseEnd = new SignalVoid();

    public static void showPopUp(GameScene scene, CallbackVoid callback, Sale sale)
    {
        createPopUp(scene, sale, delegate (StarterPackPopUp popUp)
        {
            // Both listeners call the same callback, so the caller learns of a close and of a
            // finished payment route alike.
            popUp.signalOnClose.AddListener(() => callback());
            popUp.signalOnPurchaseEnd.AddListener(() => callback());
        });
    }

    public static void createPopUp(GameScene parent, Sale sale, PopUp.Callback<StarterPackPopUp> callback)
    {
        openPopUp<StarterPackPopUp>(parent, "StarterPackPopUp", delegate (StarterPackPopUp popUp)
        {
            popUp.initContent(sale);
            callback(popUp);
        });
    }

    /// <summary>
    /// Picks the state from the booster count and isCoins, then copies the boosters into the
    /// buttons. Counts of one and two map directly; any other count falls to the three-booster
    /// states. Example: 500 coins with {A: 2, B: 1} gives CoinsAndTwoBoosters, with boosters[0]
    /// showing A x2 and boosters[1] showing B x1.
    /// </summary>
    private void initLayout(Dictionary<Booster, int> giftBoosters){

        PurchaseModeState state;
        if (giftBoosters.Count == 1) {
            if (isCoins) {
                state = PurchaseModeState.CoinsAndOneBooster;
            }
            else {
                state = PurchaseModeState.OneBooster;
            }
        }
        else if (giftBoosters.Count == 2) {
            if (isCoins) {
                state = PurchaseModeState.CoinsAndTwoBoosters;
            }
            else {
                state = PurchaseModeState.TwoBoosters;
            }
        }
        else {
            if (isCoins) {
                state = PurchaseModeState.CoinsAndThreeBoosters;
            }
            else {
                state = PurchaseModeState.ThreeBoosters;
            }
        }

        purchaseModeStateLayout.setState(state);

        // Keys and values are read in the same dictionary enumeration order, so index i pairs each
        // booster with its own quantity. The boosters list needs at least as many entries as the
        // gift.
        List<Booster> keys = new List<Booster>(giftBoosters.Keys);
        List<int> values = new List<int>(giftBoosters.Values);
        for (int i = 0; i < giftBoosters.Count; i++) {
            boosters[i].quantity = values[i];
            boosters[i].booster = keys[i];
        }

    }

}
