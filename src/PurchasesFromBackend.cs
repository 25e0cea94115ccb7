/*
 * Holds the inner and payments purchase lists from JSON, each mirrored by a dictionary keyed by id
 * for lookups. Only fromJSON and addMissingElementsFrom fill the dictionaries, so lists assigned
 * directly are not searchable by id. toJSON writes only the lists, and the indexes are rebuilt
 * when the JSON is read again.
 */
using System.Collections.Generic;
using UnityEngine;

public class PurchasesFromBackend : JSONSupport {
    public List<Purchase> innerPurchases;
    public List<Purchase> paymentsPurchases;

    private readonly Dictionary<string, Purchase> idsToInnerPurchases   = new Dictionary<string, Purchase>();
    private readonly Dictionary<string, Purchase> idsToPaymentPurchases = new Dictionary<string, Purchase>();

    public PurchasesFromBackend() {
    }

    /// <summary>
    /// Ids already present keep their own entry; only absent ids are added, to both the index and
    /// the list, sharing the source's Purchase objects. Example: this holds inner {a}, the source
    /// holds {a, b}, so b is appended and a stays unchanged.
    /// </summary>
    public void addMissingElementsFrom(PurchasesFromBackend sourcePurchasesFromBackend) {
        // if there is no some purchase at server`s price list, then using client`s one
        foreach (KeyValuePair<string, Purchase> entry in sourcePurchasesFromBackend.idsToInnerPurchases) {
            if (!idsToInnerPurchases.ContainsKey(entry.Key)) {
                idsToInnerPurchases[entry.Key] = entry.Value;
                innerPurchases           .Add(entry.Value);
            }
        }
        foreach (KeyValuePair<string, Purchase> entry in sourcePurchasesFromBackend.idsToPaymentPurchases) {
            if (!idsToPaymentPurchases.ContainsKey(entry.Key)) {
                idsToPaymentPurchases[entry.Key] = entry.Value;
                paymentsPurchases        .Add(entry.Value);
            }
        }
    }

    public override JSONObject toJSON() {
        JSONObject json = new JSONObject();
        if (innerPurchases != null) {
            json.set("inner", JSONArray.toArray(innerPurchases));
        }
        if (paymentsPurchases != null) {
            json.set("payments", JSONArray.toArray(paymentsPurchases));
        }
        return json;
    }

    public override void fromJSON(JSONObject obj) {
        if (obj.hasKey("inner")) {
            innerPurchases = JSONArray.read<Purchase>(obj.getArray("inner"));
            addToDictionary(innerPurchases, idsToInnerPurchases);
        }
        if (obj.hasKey("payments")) {
            paymentsPurchases = JSONArray.read<Purchase>(obj.getArray("payments"));
            addToDictionary(paymentsPurchases, idsToPaymentPurchases);
        }
    }

    /// <summary>
    /// A null id gives null here rather than reaching the dictionary, whose ContainsKey throws on a
    /// null key.
    /// </summary>
    public Purchase getPaymentPurchaseById(string id) {
        if (id == null || !idsToPaymentPurchases.ContainsKey(id)) {
            return null;
        }
        return idsToPaymentPurchases[id];
    }

    public Purchase getInnterPurchaseById(string id) {
        if (id == null || !idsToInnerPurchases.ContainsKey(id)) {
            return null;
        }
        return idsToInnerPurchases[id];
    }

    /// <summary>
    /// The first purchase with a given id wins. Null items, null ids and later duplicates are
    /// logged and left out of the index but remain in the list. Example: [x, x] indexes the first
    /// x, while toJSON still writes both.
    /// </summary>
    private void addToDictionary(List<Purchase> purchases, Dictionary<string, Purchase> dictionary) {
        if (purchases == null) {
            return;
        }
        foreach (var item in purchases) {
            if (item != null && item.id != null && !dictionary.ContainsKey(item.id)) {
                dictionary.Add(item.id, item);
            } else {
                Debug.LogError("wrong purchase");
            }
        }
    }
}
