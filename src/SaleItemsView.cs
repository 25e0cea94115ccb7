/*
 * Builds up to three reward slots for a purchase offer. init stores the purchase id and icon
 * names, looks the purchase up in the pricelist, turns its gift into Items and passes each one to
 * a PopUpPurchaseItem slot. The layout state is set to the number of items shown.
 */
using System;
using System.Collections.Generic;
using Sources.DeveloperTools.StateLayout;
using UnityEngine;

public class SaleItemsView : MonoBehaviour {
	[StateLayoutEnum]
	public enum PurchaseCountState {
		One = 1,
		Two = 2,
		Three = 3
	}

    public StateLayout purchaseCountStateLayout;
	public List<PopUpPurchaseItem> purchaseItems;

    private string purchaseId;
	private string coinsIcon;
	private string ulivesIcon;

	public class Item
	{
		public PopUpPurchaseItem.PurchaseModeState state;
		public long quantity;
		public Booster boosterId;
		public string iconName;
	}

	public void init(string somePurchaseId, string someCoinsIcon, string someULivesIcon)
	{
        purchaseId = somePurchaseId;
		coinsIcon = someCoinsIcon;
		ulivesIcon = someULivesIcon;
		initDesign ();
	}

	private void initDesign()
	{
		var purchase = PricelistManager.Instance.pricelist.getPaymentPurchaseById (purchaseId);
		var itemsList = getItemsList (purchase);
        // The cap matches the three layout states; with four gift items, only the first three are
        // shown.
        int count = Math.Min (itemsList.Count, 3);
        purchaseCountStateLayout.setState ((PurchaseCountState)count);
		// purchaseItems must hold at least count entries.
		for (int i = 0; i < count; i++) {
			purchaseItems [i].init (itemsList [i]);
		}	
	}

	private List<Item> getItemsList(Purchase purchase)
	{
		// Items are added with coins first, then each booster pair, then unlimited lives, so this
		// order decides which items survive the cap of three. If the purchase or its gift is
		// missing, an error is logged and the list comes back empty.
		var itemsList= new List<Item> ();

		if (purchase != null) {
			var benefit = purchase.gift;
			if (benefit != null) {
				if (benefit.coins > 0) {
					itemsList.Add (new Item () {state = PopUpPurchaseItem.PurchaseModeState.Coins, quantity = benefit.coins, iconName = coinsIcon });
				}

				if (benefit.boosters != null) {
					foreach (var pair in benefit.boosters) {
						itemsList.Add (new Item () {state = PopUpPurchaseItem.PurchaseModeState.Booster, quantity = pair.Value, boosterId = pair.Key});
					}
				}

				if (benefit.unlimitedLivesTime > 0) {
					itemsList.Add (new Item () {state = PopUpPurchaseItem.PurchaseModeState.Lives, quantity = benefit.unlimitedLivesTime, iconName = ulivesIcon});
				}
			} else {
				Debug.LogError ("No benefit for purchase with id: " + purchaseId);
			}
		} else {
			Debug.LogError ("No purchase for id: "  + purchaseId);
		}
		return itemsList;
	}
}
