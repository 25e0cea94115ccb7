/*
 * Shows a limited-time sale offer. init reads the sale's info, fills in the item view, current and
 * old prices, discount and countdown, and wires the close and buy actions. Buying starts the
 * parent scene's payment route and hides the pop-up, and signalOnPurchaseEnd fires when the route
 * reports back. showPopUp hooks one caller callback to both the close signal and that purchase-end
 * signal.
 */
using UnityEngine;

public class SpecialSalePopUp : PopUp {
    public UILabel timerLabel;
    public UILabel currentPriceLabel;
    public UILabel oldPriceLabel;
    public UILabel buyButtonLabel;
    public GGButton buyButton;
    public UILabel discountPercentsLabel;
    public BackwardTimer backwardTimer;
    private SaleItemsView itemsView;
    private const string COINS_ICON = "coins-510";
    private const string UNLIM_LIVES_ICON = "unlim-lives";

    private SaleInfo saleInfo;

    private readonly SignalVoid signalOnPurchaseEnd = new SignalVoid();

    private void init(Sale sale) {
        saleInfo = sale.info;
        // With no sale info, the pop-up is left unfilled and gets no button listeners.
        if (saleInfo == null) {
            Debug.LogError("saleInfo is null");
            return;
        }
        // The SaleItemsView must be on the same object as the pop-up.
        itemsView = gameObject.GetComponent<SaleItemsView>();
        initDesign(sale);
        initButtonListeners();
    }

    private void initDesign(Sale sale) {
        this.title = Translation._("Limited offer");
        this.timerLabel.text = Translation._("Limited offer");

        itemsView.init(saleInfo.purchaseId, COINS_ICON, UNLIM_LIVES_ICON);
        var currentPrice = saleInfo.getPrice();
        if (currentPrice != null) {
            currentPriceLabel.text = currentPrice.ToString();
        }
        // The old price comes from a separate product id. Either price label keeps its prefab text
        // when its price is null.
        var oldPrice = ProductId.priceById(saleInfo.oldPriceId);
        if (oldPrice != null) {
            oldPriceLabel.text = oldPrice.ToString();
        }
        buyButtonLabel.text = Translation._("Buy Now");

        if (sale != null) {
            backwardTimer.startTimer(sale.endTime);
        } else {
            Debug.LogError("this.sale is null");
        }

        discountPercentsLabel.text = TaskManager.formatDiscount(saleInfo.discount);
    }

    private void initButtonListeners() {
        signalOnClose.AddListener(onCloseClick);
        buyButton.signalOnClick.AddListener(onBuyClick);
    }

    public void onBuyClick() {
        if (hideStarted == false) {
            var paymentParams = new PaymentRoute.Params(RefererCategory.StarterPackPopUp, saleInfo.id);
            paymentParams.product = saleInfo.getProduct();
            // The purchase-end signal fires whatever success value the route passes.
            parentScene.paymentRoute.startPaymentRoute(paymentParams, success =>
            {
                signalOnPurchaseEnd.Invoke();
            });
            // hide runs right after the route starts, without waiting for its result.
            hide();
        }
    }

    public void onCloseClick() {
        if (hideStarted == false) {
            hide();
        }
    }

    public static void showPopUp(GameScene scene, CallbackVoid callback, Sale sale) {
        createPopUp(scene, sale, delegate (SpecialSalePopUp popUp) {
            popUp.signalOnClose.AddListener(() => callback());
            popUp.signalOnPurchaseEnd.AddListener(() => callback());
        });
    }

    public static void createPopUp(GameScene parent, Sale sale, PopUp.Callback<SpecialSalePopUp> callback) {
        openPopUp<SpecialSalePopUp>(parent, "SpecialSalePopUp", delegate (SpecialSalePopUp popUp) {
            popUp.init(sale);
            callback(popUp);
        });
    }
}
