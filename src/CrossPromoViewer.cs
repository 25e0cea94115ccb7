using UnityEngine;

/// <summary>
/// One game of the other-games pop-up: icon, title and description, and a button that opens the
/// game when installed or its store page when not.
/// </summary>
public class CrossPromoViewer : MonoBehaviour
{
	public WebSprite icon;
	public CandyLabel title;
	public CandyLabel description;
	public GGButton button;
	public CandyLabel buttonLabel;

	private PromoGame game;

	public void init(PromoGame promo)
	{
		game = promo;
		bool installed = IsPackageInstalled.isPackageInstalled(promo.package);
		if (icon != null)
		{
			icon.spriteUrl = promo.smallIcon;
		}
		if (title != null)
		{
			title.text = promo.title;
		}
		if (description != null)
		{
			description.text = promo.description;
		}
		if (buttonLabel != null)
		{
			buttonLabel.text = installed ? Translation._("Play") : Translation._("Install");
		}
		if (button != null)
		{
			button.signalOnClick.AddListener(onClick);
		}
	}

	private void onClick()
	{
		if (game != null)
		{
			IsPackageInstalled.openPackageOrInstall(game.package);
		}
	}
}
