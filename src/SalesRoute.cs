public class SalesRoute
{
	public static void miniRoute(GameScene scene, MiniRouteParams args, CallbackVoid callback)
	{
		var sale = SaleManager.Instance.getActiveSale();
		if (sale != null
			&& SaleManager.Instance.isTimeToShowPopUp(sale))
		{
			// Committed before any popup opens. Any id other than the two named falls to the
			// starter pack popup.
			SaleManager.Instance.commitSaleInfoLastPopUp(sale);
			if (sale.info.id == "WeekendSale")
			{
				WeekendSalePopUp.showPopUp(scene, callback, sale);
			}
			else if (sale.info.id == "AutomaticPlannedSale")
			{
				SpecialSalePopUp.showPopUp(scene, callback, sale);
			}
			else
			{
				StarterPackPopUp.showPopUp(scene, callback, sale);
			}
		}
		else
		{
			callback();
		}
	}
}
