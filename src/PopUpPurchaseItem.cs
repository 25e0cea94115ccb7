/*
 * Fills one reward slot of a purchase popup from a SaleItemsView.Item: it picks an icon and
 * quantity text by the item's mode, then switches the state layout to that mode.
 */
using Sources.DeveloperTools.StateLayout;
using UnityEngine;

public class PopUpPurchaseItem : MonoBehaviour {
    [StateLayoutEnum]
    public enum PurchaseModeState {
        Booster = 1,
        Coins = 2,
        Lives = 3
    }

    public StateLayout purchaseModeStateLayout;

    [SerializeField]
    UI2DSprite iconSprite;

    [SerializeField]
    CandyLabel quantity;

    public void init(SaleItemsView.Item item) {
        Sprite icon = null;
        switch (item.state) {
        case PurchaseModeState.Booster:
            icon = BoosterManager.Instance.getSpriteByBooster(item.boosterId);
            quantity.text ="x" + item.quantity;
            break;
        case PurchaseModeState.Coins:
            icon = GlobalIconStorage.Instance.coinsStorage.getIcon(item.iconName);
            quantity.text ="x" + item.quantity;
            break;
        // Any state other than Booster or Coins shows its quantity as a duration through
        // TimeFormatMS instead of a count such as "x5".
        default:
            icon = GlobalIconStorage.Instance.livesStorage.getIcon(item.iconName);
            quantity.text = TimeFormatMS.formatTimeSingleComponent(item.quantity);
            break;
        }
        iconSprite.sprite2D = icon;
        purchaseModeStateLayout.setState (item.state);
    }
}
