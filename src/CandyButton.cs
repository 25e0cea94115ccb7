/// <summary>
/// A GGButton with a caption, an optional price in coins and an icon place at its right side.
/// The caption label is the one set in the prefab, else the first CandyLabel below the button.
/// </summary>
public class CandyButton : GGButton
{
	public CandyLabel label;
	// Shows the price of setCoinsQuantity; without it the price goes to the caption.
	public CandyLabel coinsLabel;
	public UI2DSprite rightIconPlace;

	CandyLabel caption
	{
		get
		{
			if (label == null) label = GetComponentInChildren<CandyLabel>(true);
			return label;
		}
	}

	public string buttonText
	{
		get { return caption != null ? caption.text : ""; }
		set { if (caption != null) caption.text = value; }
	}

	public string labelText
	{
		get { return buttonText; }
		set { buttonText = value; }
	}

	public void setCoinsQuantity(int coins)
	{
		CandyLabel target = coinsLabel != null ? coinsLabel : caption;
		if (target != null) target.text = coins.ToString();
	}
}
