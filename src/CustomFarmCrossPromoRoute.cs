/// <summary>
/// Adapts the shared cross-promo route base for the farm popup, supplying its interval, storage key
/// and level; miniRoute simply delegates to the base's startMiniRoute.
/// </summary>
public class CustomFarmCrossPromoRoute : CustomCrossPromoRouteBase
{
	public CustomFarmCrossPromoRoute(string gameId) : base(gameId) { }

	protected override int showPopUpDeltaTimeMs()
	{
		// This is 129,600,000 ms, which fits in an int; more than about 596 hours would overflow.
		return 36 * 60 * 60 * 1000; // 36 hours
	}

	protected override string popupTimeStampStorage()
	{
		return "FarmCrossPromoPopUpTimestamp";
	}

	protected override int appropriateLevel()
	{
		return 17;
	}

	protected override void showCrossPromoPopUp(GameScene scene, PromoGame game, CallbackVoid callback)
	{
		FarmCrossPromoPopUp.createPopUp(scene, game, callback);
	}

	public override bool miniRoute(GameScene scene, MiniRouteParams args, CallbackVoid callback)
	{
		return startMiniRoute(scene, args, callback);
	}
}
