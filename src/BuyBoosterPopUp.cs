/*
 * Lists the purchase options for one booster. createPopUp calls init with the booster before the
 * caller's callback, and Start then fills the title, description and one row per price. A row
 * click re-raises the chosen product on signalBoosterClick and hides the pop-up.
 */
using System.Collections.Generic;
using UnityEngine;

public class BuyBoosterPopUp : PopUp
{
    [HeaderAttribute("BuyBoosterPopUp config")]
    public CandyLabel boosterDecription;

    public List<BoosterPopUpOneRow> rows = new List<BoosterPopUpOneRow>();

    Booster _booster_id;

    [System.NonSerialized]
    public SignaInnerProduct signalBoosterClick = new SignaInnerProduct();

    void init(Booster booster_id)
    {
        _booster_id = booster_id;
    }

    void Start()
    {
        BoosterInfo binfo = ProductId.getBoosterInfo(_booster_id);
        title = binfo.title;

        // Needs at least one price for the description, and no more prices than configured rows,
        // since rows is indexed by the price index.
        List<BoosterPurchase> prices = BoosterManager.Instance.getBoosterPrice(_booster_id);
        boosterDecription.text = prices[0].boosterInfo.description;

        for (int i = 0; i < prices.Count; i++)
        {
            var price = prices[i];
            var row = rows[i];

            row.createRow(price);
            row.signalBoosterClick.AddListener(onButtonClick);
        }
    }

    void onButtonClick(InnerProduct product)
    {
        // Ignores clicks once hiding has begun, so the product is not signalled twice.
        if (hideStarted)
        {
            return;
        }

        signalBoosterClick.Invoke(product);
        hide();
    }

    public static void createPopUp(GameScene parent, Booster booster_id, PopUp.Callback<BuyBoosterPopUp> callback)
    {
        PopUp.openPopUp<BuyBoosterPopUp>(parent, "BuyBoosterPopUp", delegate (BuyBoosterPopUp popup)
        {
            popup.init(booster_id);
            callback(popup);
        });
    }
}
