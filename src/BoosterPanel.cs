using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The level's booster buttons (the boosters used on the board). A click selects the booster
/// through BoosterManager (or opens the buy route when none is left); an unlimited button selects
/// it whatever the stock. The counts follow the player's boosters.
/// </summary>
public class BoosterPanel : MonoBehaviour
{
	public class Pair
	{
		public Booster id;
		public BoosterButton button;

		public Pair(Booster id, BoosterButton button)
		{
			this.id = id;
			this.button = button;
		}
	}

	public List<BoosterButton> boosterButtons = new List<BoosterButton>();

	void Start()
	{
		foreach (BoosterButton button in boosterButtons)
		{
			button.gameObject.AddMissingComponent<BoosterButtonAutoupdate>();
			button.signalOnClick.AddListener(onBoosterClick);
		}
	}

	void onBoosterClick(Booster booster)
	{
		BoosterButton button = getBoosterButton(booster);
		if (button != null && button.isUnlimited)
			BoosterManager.Instance.signalBoosterSelected.Invoke(booster);
		else
			BoosterManager.Instance.selectBooster(booster);
	}

	public BoosterButton getBoosterButton(Booster booster)
	{
		return boosterButtons.Find(button => button != null && button.booster == booster);
	}

	/// <summary>
	/// A new list on each call, so the caller may change it.
	/// </summary>
	public List<Pair> getBoosters()
	{
		List<Pair> result = new List<Pair>();
		foreach (BoosterButton button in boosterButtons)
		{
			if (button != null)
				result.Add(new Pair(button.booster, button));
		}
		return result;
	}

	public void makeBoosterUnlimited(Booster booster)
	{
		BoosterButton button = getBoosterButton(booster);
		if (button != null)
			button.makeUnlimited();
	}

	public void disableBoosters()
	{
		foreach (BoosterButton button in boosterButtons)
		{
			if (button != null)
				button.isEnabled = false;
		}
	}

	public void enableBoosters()
	{
		foreach (BoosterButton button in boosterButtons)
		{
			if (button != null)
				button.isEnabled = true;
		}
	}
}
