/*
 * Holds the game's active price list in one lazily created shared instance. init() loads the
 * bundled list from the resource file. When the stored game version matches the current one, it
 * also loads the stored list and tops it up with purchases only the bundled list has. The getters
 * look up a purchase by id in the payments or inner section.
 */
using System.Collections.Generic;
using UnityEngine;

public class PricelistManager {
    public enum Type {
        Payments, // pricelist/payments
        Inner     // pricelist/
    }

    static PricelistManager instance;

    public static PricelistManager Instance {
        get {
            if (instance == null) {
                instance = new PricelistManager();
            }
            return instance;
        }
    }

    private const string STORAGE_VERSION_GAME_FOR_PRICELIST = "versionGameForPricelist";
    private const string STORAGE_PRICELIST                  = "pricelist";

    private const string FILE_NAME = "prices";

    public  PurchasesFromBackend pricelist         = new PurchasesFromBackend();
    private PurchasesFromBackend originalPriceList = new PurchasesFromBackend();

    public PricelistManager() {
    }

    public void init() {
        readPricelist();
    }

    //чтение прайслиста из хранилища, если его нет или версия изменилась то из локального файла
    private void readPricelist() {
        originalPriceList = WorldHolder.Instance.readResouceFromFile<PurchasesFromBackend>(FILE_NAME);
        // True when the version saved with the stored list equals the current game version, so a
        // list written under another game version is ignored.
        bool wasVersionChanged = LoadGame.getGameVersion() == KeyValue.readString(STORAGE_VERSION_GAME_FOR_PRICELIST, string.Empty);

        if (wasVersionChanged) {
            //версия не изменилась, берем из хранилища
            pricelist = SecuredKeyValue.read(STORAGE_PRICELIST, (PurchasesFromBackend) null);
        } else {
            pricelist = null;
        }

        // With no usable stored list, the bundled list is used directly, so pricelist and
        // originalPriceList then refer to the same object.
        if (pricelist == null) {
            //если в хранилище нет, берем из файла					
            pricelist = originalPriceList;
        } else {
            overrideServerPriceList(pricelist);
        }
    }

    /// <summary>
    /// The write comes before the merge with the bundled list; the next readPricelist merges the
    /// stored list again anyway.
    /// </summary>
    public void saveNewPricelistFromBackend(PurchasesFromBackend newPricelist) {
        writePricelist(newPricelist);
        overrideServerPriceList(newPricelist);
        pricelist = newPricelist;
    }

    private void overrideServerPriceList(PurchasesFromBackend newPriceList) {
        // если в прайслисте от бэкэнда нету какой-то покупки - добавляем ее из локального прайслиста
        newPriceList.addMissingElementsFrom(originalPriceList);
    }

    private void writePricelist(PurchasesFromBackend pricel) {
        if (pricel != null) {
            KeyValue.writeString(STORAGE_VERSION_GAME_FOR_PRICELIST, LoadGame.getGameVersion());
            SecuredKeyValue.write(STORAGE_PRICELIST, pricel);
        }
    }

    /// <summary>
    /// Returns 0 when the id is not in the chosen section. Before init(), pricelist is a new empty
    /// list, so every lookup returns 0.
    /// </summary>
    public int getCoinsQuantityById(string id, Type type) {
        Purchase purchase = null;

        if(type == Type.Payments) {
            purchase = pricelist.getPaymentPurchaseById(id);
        } else if(type == Type.Inner) {
            purchase = pricelist.getInnterPurchaseById(id);
        }

        if (purchase == null) {
            return 0;
        }
        return purchase.gift.coins;
    }

    public int getPriceById(string id, Type type) {
        Purchase purchase = null;

        if (type == Type.Payments) {
            purchase = pricelist.getPaymentPurchaseById(id);
        } else if (type == Type.Inner) {
            purchase = pricelist.getInnterPurchaseById(id);
        }

        if (purchase == null) {
            return 0;
        }
        return purchase.price;
    }

    public Dictionary<Booster, int> getBoostersById(string id, Type type) {
        Purchase purchase = null;

        if (type == Type.Payments) {
            purchase = pricelist.getPaymentPurchaseById(id);
        } else if (type == Type.Inner) {
            purchase = pricelist.getInnterPurchaseById(id);
        }

        if (purchase == null) {
            return new Dictionary<Booster, int>();
        }
            // Returns the purchase's own dictionary, so a caller that changes it also changes the
            // price list entry.
            return purchase.gift.boosters;
    }
		
	/// <summary>
	/// The next Instance access builds a fresh manager, which must be init()ed again before its
	/// lookups find anything.
	/// </summary>
	public static void relogin(){
		instance = null;
    }
}
