namespace Sources.Economics.PiggyEvent.Routes
{
	/// <summary>
	/// Launch step of the map: hands over the coins of a bought piggy bank, flying them in the
	/// pop-up's reward mode, or ends an event whose time ran out without a purchase.
	/// </summary>
	public static class PiggyEventFinishRoute
	{
		public static void miniRoute(GameScene scene, MiniRouteParams args, CallbackVoid callback)
		{
			PiggyEventManager manager = PiggyEventManager.Instance;
			if (manager.hasValidPendingReward())
			{
				PiggyEventPopUp.createPopUp(scene, delegate (PiggyEventPopUp popup)
				{
					popup.signalOnClose.AddListener(delegate
					{
						PiggyEventManager.Instance.collectPendingReward();
						callback();
					});
				});
				return;
			}

			manager.finishExpiredEvent();
			callback();
		}
	}
}
