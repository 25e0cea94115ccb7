/// <summary>
/// A priced purchase with an id and a gift, read from and written to JSON under "id", "price" and
/// "benefit". toJSON leaves out a price of 0 or less, and fromJSON keeps current values for missing
/// keys. As a result, gift stays a fresh BonusGift unless a non-null "benefit" object is present.
/// </summary>
public class Purchase : JSONSupport {
    public string id;
    public int price;
    public BonusGift gift = new BonusGift();

    public Purchase() {
    }

    public override JSONObject toJSON() {
        JSONObject json = new JSONObject();
        if (id != null) {
            json.set("id", id);
        }
        if (price > 0) {
            json.set("price", price);
        }
        if (gift != null) {
            json.set("benefit", gift.toJSON());
        }
        return json;
    }

    public override void fromJSON(JSONObject obj) {
        if (obj.hasKey("id")) {
            id = obj.getString("id");
        }
        if (obj.hasKey("price")) {
            price = obj.getInt("price");
        }
        if (obj.hasKey("benefit")) {
            JSONObject benefitObj = obj.getObject("benefit");
            if (benefitObj != null) {
                gift = JSONObject.read<BonusGift>(benefitObj);
            }
        }
    }
}
