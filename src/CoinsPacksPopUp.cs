/*
 * Shows a shop of coin offers and coin-pack offers, filling pre-placed row objects from the lists
 * that PaymentsManager returns. Start opens a short layout with the selected offers, and the
 * more-offers button switches the StateLayout to a scrolling layout filled with the full lists.
 * Every row's click signal goes to one of two handlers, which re-raise the purchase on this
 * popup's own signal and close it. popUpVariant records which set of offers is on screen: the
 * purchases level at start, then FullList once the full lists are shown.
 */
using System;
using System.Collections.Generic;
using Sources.DeveloperTools.StateLayout;
using UnityEngine;

public class CoinsPacksPopUp : PopUp
{
    public StateLayout scrollViewStateLayout;

    public UIPanel scrollView;

    public GGButton moreOffersButton;

    [NonSerialized]
    public PaymentsManager.CoinsPopUpVariant popUpVariant;

    [NonSerialized][Header("CoinsPacksPopUp config")]
    public SignalCoinsPuchase signalCoinsClick = new SignalCoinsPuchase();

    public Signal<CoinsPackPurchase> signalCoinsPackClick = new Signal<CoinsPackPurchase>();

    public List<CoinsPopUpOneRow> coinsRowsNoScrollView = new List<CoinsPopUpOneRow>();

    public List<CoinsPopUpOneRow> coinsRowsScrollView = new List<CoinsPopUpOneRow>();

    public List<CoinsPopUpOneRow> coinspacksRowsNoScrollView = new List<CoinsPopUpOneRow>();

    public List<CoinsPopUpOneRow> coinspacksRowsScrollView = new List<CoinsPopUpOneRow>();

    private void Start()
    {
        title = Translation._("Zoo Shop");
        // The popup always opens in the short layout; the scrolling rows stay unused until
        // onMoreButtonClick.
        scrollViewStateLayout.setState(ScrollViewState.NoScrollView);
        // Puts the scroll panel one depth step above the popup, so NGUI draws its rows on top of
        // the popup's own panel.
        scrollView.depth = myDepth + 1;
        moreOffersButton.signalOnClick.AddListener(onMoreButtonClick);
        List<CoinsPurchase> selectedCoinsList = PaymentsManager.Instance.getSelectedCoinsList();
        initCoinsRows(coinsRowsNoScrollView, selectedCoinsList);
        List<CoinsPackPurchase> selectedCoinsPacksList = PaymentsManager.Instance.getSelectedCoinsPacksList();
        initPacksRows(coinspacksRowsNoScrollView, selectedCoinsPacksList);
        // Records the variant of the short lists; onMoreButtonClick replaces it with FullList.
        popUpVariant = PaymentsManager.Instance.getPurchasesLevel();
    }

    private void initCoinsRows(List<CoinsPopUpOneRow> rows, List<CoinsPurchase> coinsList)
    {
        // Pairs rows and offers by index up to the shorter list. For example, 3 rows and 5 offers
        // fill the first 3 rows and drop the last 2 offers; 5 rows and 3 offers leave rows 4 and 5
        // untouched.
        int rowCount = Math.Min(rows.Count, coinsList.Count);
        for (int i = 0; i < rowCount; i++)
        {
            CoinsPurchase coins = coinsList[i];
            CoinsPopUpOneRow coinsPopUpOneRow = rows[i];
            coinsPopUpOneRow.createRow(coins);
            coinsPopUpOneRow.signalCoinsClick.AddListener(onCoinsButtonClick);
        }
    }

    private void initPacksRows(List<CoinsPopUpOneRow> rows, List<CoinsPackPurchase> coinsPackList)
    {
        // Same pairing as initCoinsRows, but it fills pack rows through createPackRow and listens
        // on the row's pack signal.
        int rowCount = Math.Min(rows.Count, coinsPackList.Count);
        for (int i = 0; i < rowCount; i++)
        {
            CoinsPackPurchase coinsPack = coinsPackList[i];
            CoinsPopUpOneRow coinsPopUpOneRow = rows[i];
            coinsPopUpOneRow.createPackRow(coinsPack);
            coinsPopUpOneRow.signalCoinsPackClick.AddListener(onCoinsPackClick);
        }
    }

    private void onCoinsButtonClick(CoinsPurchase coins_info)
    {
        // Listeners get the chosen offer before the popup starts hiding.
        signalCoinsClick.Invoke(coins_info);
        hide();
    }

    private void onCoinsPackClick(CoinsPackPurchase coinsPack)
    {
        signalCoinsPackClick.Invoke(coinsPack);
        hide();
    }

    private void onMoreButtonClick()
    {
        // Swaps in the scrolling layout and fills its rows. The short-layout rows keep their
        // listeners, so they still work if they are shown again.
        scrollViewStateLayout.setState(ScrollViewState.ScrollView);
        // Passing true here asks for a different list from the one CoinsPopUp gets, which passes
        // false.
        List<CoinsPurchase> coinsList = PaymentsManager.Instance.getCoinsList(true);
        initCoinsRows(coinsRowsScrollView, coinsList);
        List<CoinsPackPurchase> coinsPackPurchases = PaymentsManager.Instance.getCoinsPackPurchases();
        initPacksRows(coinspacksRowsScrollView, coinsPackPurchases);
        popUpVariant = PaymentsManager.CoinsPopUpVariant.FullList;
    }

    public static void createPopUp(GameScene parent, Callback<CoinsPacksPopUp> callback)
    {
        PopUp.openPopUp<CoinsPacksPopUp>(parent, "CoinsPacksPopUp", callback);
    }

    [StateLayoutEnum]
    public enum ScrollViewState
    {
        /// <summary>
        /// Starts at 1, so NoScrollView is 2.
        /// </summary>
        ScrollView = 1,
        NoScrollView
    }
}
