/// <summary>
/// Price cuts on extra moves for the level being played.
/// </summary>
public static class DiscountManager
{
	/// <summary>
	/// The level was started with the player's last life (none left now, and no unlimited lives):
	/// the first extra moves then come with an hour of unlimited lives, when the price list holds
	/// that offer. Null otherwise.
	/// </summary>
	public static Discount getAdditionalMovesDiscountForLevel()
	{
		LifeManager lives = LifeManager.Instance;
		if (lives.isUnlimitedLives() || lives.lifeQuantity > 0)
			return null;

		InnerProduct product = ProductId.AdditionalMovesNoLivesDiscount;
		if (product.coinsPrice <= 0)
			return null;
		return new Discount(AdditionalMovesDiscount.LastLifeDiscount, product);
	}
}
