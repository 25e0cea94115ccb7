/*
 * Applies a coin purchase of an in-game product. The product's own JSON plus a transactionTime is
 * what gets serialized, and applying it takes coinsPrice from the player, grants every listed
 * booster count, and adds unlimited lives starting at transactionTime.
 */
using System.Collections.Generic;


public class BuyInnerProductAction : PendingAction
{
  public InnerProduct product = new InnerProduct();
  public long transactionTime;

  public BuyInnerProductAction()
      : base(PendingAction.Type.BuyInnerProduct)
  {
    // Stamped once at construction in server time; readActionParams overwrites it when the action
    // is rebuilt from JSON.
    transactionTime = Api.Instance.clientTimeToServer(TimeUtilsMS.Now);
  }

  protected override JSONObject getActionParams()
  {
    JSONObject jsonObject = this.product.toJSON();
    jsonObject.set("transactionTime", transactionTime);
    return jsonObject;
  }

  protected override void readActionParams(JSONObject obj)
  {
    product.fromJSON(obj);
    transactionTime = obj.getLong("transactionTime");
  }

  public override void updatePlayer(Player player)
  {
    PendingActionsUtils.subtractCoins(player, product.coinsPrice);
    if (product.boosterBenefits != null)
    {
      foreach (KeyValuePair<Booster, int> boosterBenefit in product.boosterBenefits)
      {
        Booster key = boosterBenefit.Key;
        int count = boosterBenefit.Value;
        PendingActionsUtils.addBoosterByBoosterId(player, key, count);
      }
    }

    // A duration of zero or less means no lives are granted, only the coin charge and boosters.
    if (product.unlimitedLivesTime <= 0L)
      return;
    PendingActionsUtils.addUnlimitedLives(player, transactionTime, product.unlimitedLivesTime);
  }

  public static ActionCreator getCreator()
  {
    return delegate { return new BuyInnerProductAction(); };
  }
}
