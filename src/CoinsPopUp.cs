/*
 * Opens a "Buy Coins" popup that fills one row per coin offer from PaymentsManager. A click on a
 * row re-raises the chosen offer on signalCoinsClick and hides the popup.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CoinsPopUp : PopUp
{
	[NonSerialized]
	[Header("CoinsPopUp config")]
    public SignalCoinsPuchase signalCoinsClick = new SignalCoinsPuchase();

    public List<CoinsPopUpOneRow> rows = new List<CoinsPopUpOneRow>();

    private void Start()
    {
        title = Translation._("Buy Coins");
        List<CoinsPurchase> coinsList = PaymentsManager.Instance.getCoinsList(false);
        // The loop runs over the offers, not over the rows, so rows needs at least as many entries
        // as the list; otherwise rows[i] throws.
        for (int i = 0; i < coinsList.Count; i++)
        {
            CoinsPurchase coins = coinsList[i];
            CoinsPopUpOneRow coinsPopUpOneRow = rows[i];
            coinsPopUpOneRow.createRow(coins);
            coinsPopUpOneRow.signalCoinsClick.AddListener(onButtonClick);
        }
    }

    private void onButtonClick(CoinsPurchase coins_info)
    {
        // The signal fires before hide(), so listeners run while the popup is still open.
        signalCoinsClick.Invoke(coins_info);
        hide();
    }

    public static void createPopUp(GameScene parent, Callback<CoinsPopUp> callback)
    {
        PopUp.openPopUp<CoinsPopUp>(parent, "CoinsPopUp", callback);
    }
}
