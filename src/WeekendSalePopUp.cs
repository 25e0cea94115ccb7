/*
 * Offers the weekend sale's items with the amount saved and a countdown, and starts payment on
 * Buy. createPopUp calls init, which keeps the sale info, takes the SaleItemsView from the same
 * GameObject and fills the design. showPopUp hooks a caller's callback to both the close signal
 * and the end of the payment route.
 */
using UnityEngine;

public class WeekendSalePopUp: PopUp {

    [Header("WeekendSalePopUp config")]
    public CandyButton buyButton;
    public CandyLabel labelSave;
    public BackwardTimer backwardTimer;

    private SaleItemsView itemsView;
    private const string COINS_ICON = "coins-260";
    private const string UNLIM_LIVES_ICON = "unlim-lives";
    private SaleInfo saleInfo;

    private readonly SignalVoid signalOnPurchaseEnd = new SignalVoid();

    private void init(Sale sale) {
        // A null sale is only logged and the design is skipped, so the title, button handlers and
        // timer stay unset.
        if (sale != null)
        {
            saleInfo = sale.info;

            this.itemsView = this.gameObject.GetComponent<SaleItemsView>();

            this.initDesign(sale);
        }
        else
        {
            Debug.LogError("saleInfo is null");
        }
        
    }

    private void initDesign(Sale sale) {

        this.title = Translation._("Weekend Sale");
        this.signalOnClose.AddListener(this.onCloseClick);
        this.buyButton.signalOnClick.AddListener(this.onBuyClick);

        this.itemsView.init(saleInfo.purchaseId, COINS_ICON, UNLIM_LIVES_ICON);
        
        InAppPrice price = saleInfo.getPrice();
        this.buyButton.buttonText = price.ToString();
        // The saving is the price amount times the coefficient from SaleManager, in the price's
        // currency: an amount of 10 with a coefficient of 0.4 gives a saving of 4.
        decimal saleCoeff = SaleManager.getWeekendPurchaseSave(saleInfo.getProduct());
        InAppPrice save = new InAppPrice(price.amount * saleCoeff, price.currency);
        this.labelSave.text = Translation._("You save {price}", new System.Collections.Generic.Dictionary<string, string>{{"price", save.ToString()}});

        backwardTimer.startTimer(sale.endTime);
    }

    private void onBuyClick() {
        if (hideStarted) {
            return;
        }
        // Passes an empty string where the starter pack passes its sale id.
        PaymentRoute.Params pr_params = new PaymentRoute.Params(RefererCategory.WeekendSalePopUp, string.Empty);
        pr_params.product = saleInfo.getProduct();

        // The end signal fires whatever the payment result, and the popup hides right away without
        // waiting for it.
        parentScene.paymentRoute.startPaymentRoute(pr_params, delegate (bool success) {
            signalOnPurchaseEnd.Invoke();
        });
        
        hide();
    }

    private void onCloseClick()
    {
        if (hideStarted)
        {
            return;
        }

        hide();
    }

    public static void showPopUp(GameScene scene, CallbackVoid callback, Sale sale) {
        createPopUp(scene, sale, delegate(WeekendSalePopUp popUp) {
            popUp.signalOnClose.AddListener(() => callback());
            popUp.signalOnPurchaseEnd.AddListener(() => callback());
        });
    }

    public static void createPopUp(GameScene parent, Sale sale, PopUp.Callback<WeekendSalePopUp> callback) {
        openPopUp<WeekendSalePopUp>(parent, "WeekendSalePopUp", delegate (WeekendSalePopUp popUp) {
            popUp.init(sale);
            callback(popUp);
        });
    }

}
