/*
 * Describes an item bought with in-game coins: its server id, coin price, category, confirmation
 * info, and the booster counts and unlimited-lives time it grants. toJSON and fromJSON carry only
 * the id, price, boosters and lives time, so category and confirmationInfo never appear in the
 * JSON.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class InnerProduct : JSONSupport
{		
	public string		serverId = string.Empty;
	public int			coinsPrice;
	public PaymentCategory category;
	public PaymentConfirmationInfo confirmationInfo;

	public Dictionary<Booster, int> boosterBenefits;
	public long					unlimitedLivesTime;

	/// <summary>
	/// Sets rather than adds, so a second call for the same booster replaces its count.
	/// </summary>
	public void addBoosterQuantity(Booster booster, int quantity)
	{
		if (boosterBenefits == null)
		{
			boosterBenefits = new Dictionary<Booster, int>();
		}

		boosterBenefits[booster] = quantity;
	}

	public override JSONObject toJSON()
	{
		JSONObject obj = new JSONObject();
		obj.set("coins", coinsPrice);
		obj.set("id", serverId);

		if (boosterBenefits != null)
		{
			JSONArray arr = new JSONArray();

			foreach (KeyValuePair<Booster, int> item in boosterBenefits)
			{
				Booster	boosterType = item.Key;
				int		boosterCount = item.Value;

				// Each booster becomes a two-element pair of the enum as an int and the count,
				// which is the shape fromJSON reads back.
				arr.root.Add(new List<object>() { (int)boosterType, boosterCount });
			}

			obj.set("boosters",arr);
		}

		if (unlimitedLivesTime>0)
			obj.set("livesDuration",unlimitedLivesTime);

		return obj;
	}

	public override void fromJSON(JSONObject obj)
	{
		coinsPrice = obj.getInt("coins");
		serverId = obj.getString("id");

		if (obj.hasKey("boosters"))
		{
			boosterBenefits = new Dictionary<Booster, int>();

			JSONArray arrBoosters = obj.getArray("boosters");

			for (int i=0; i<arrBoosters.Count; i++)
			{
				JSONArray	item = arrBoosters.getArray(i);
				// Shorter pairs are dropped, and a missing "boosters" key leaves the existing
				// dictionary untouched.
				if (item.Count>=2)
				{
					Booster	booster = (Booster)item.getInt(0);
					int		count = item.getInt(1);
					boosterBenefits[booster] = count;
				}
			}
		}

		if (obj.hasKey("livesDuration"))
			unlimitedLivesTime = obj.getInt("livesDuration");
	}
}

[System.Serializable]
public class SignaInnerProduct : UnityEvent<InnerProduct>
{
}
