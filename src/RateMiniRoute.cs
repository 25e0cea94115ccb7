/// <summary>
/// Shows the rate-game prompt after a won level once the player's next level is at least 11. The
/// first showing has no launch gate. After that, the number of launches since the last showing must
/// reach a threshold set by the total launch count and by whether the player has already rated.
/// Opening the prompt records the showing, and choosing to rate marks the game rated, opens the
/// store review page and ends the route.
/// </summary>
public class RateMiniRoute
{
	private GameScene _scene;
	private CallbackVoid _callback;

	private RateMiniRoute() { }

	private void onEnd()
	{
		if (_callback != null)
		{
			_callback();
			_callback = null;
			_scene = null;
		}
	}

	private void startRate()
	{
		AnalyticsManager.Instance.logRateGameAction(AnalyticsManager.RateType.Rate_Clicked);
		RateGamePopUp.markRated();
		IsPackageInstalled.openStore(GameConfig.PackageId, IsPackageInstalled.OpenMode.Review);
		onEnd();
	}

	private void start()
	{
		RateGamePopUp.markShown();
		AnalyticsManager.Instance.logRateGameAction(AnalyticsManager.RateType.Rate_Promt_Opened);
		RateGamePopUp.create(_scene, onEnd, startRate, null);
	}

	private static bool isRated()
	{
		return RateGamePopUp.isRated();
	}
	public static bool isTimeToShow(MiniRouteParams args)
	{
		if (!args.hasJustWonLevel)
		{
			return false;
		}
		var next_level = LevelManager.Instance.playerNextLevel;
		if (next_level < 11)
		{
			return false;
		}

		int last_shown_at = RateGamePopUp.getLastShownLaunch();
		if (last_shown_at == 0)
		{
			return true;
		}

		var rated = isRated();

		var launches = Api.Instance.currentPlayer.launch;
		var since_last_shown = launches - last_shown_at;
		// Example: at launch 30, last shown at 18 and not rated, the gap is 12; the tier below 50
		// needs 10, so the prompt shows. If the player had rated, it would need 20 and stay
		// hidden.
		if (launches < 20)
		{
			return rated ? since_last_shown >= 10 : since_last_shown >= 5;
		}
		else if (launches < 50)
		{
			return rated ? since_last_shown >= 20 : since_last_shown >= 10;
		}
		else if (launches < 100)
		{
			return rated ? since_last_shown >= 40 : since_last_shown >= 20;
		}
		else
		{
			// From 100 launches on, the gap is 50 whether or not the player has rated.
			return since_last_shown >= 50;
		}
	}
	public static void startRateRoute(GameScene scene, CallbackVoid callback)
	{
		var instance = new RateMiniRoute();
		instance._scene = scene;
		instance._callback = callback;
		instance.start();
	}

	public static void miniRoute(GameScene scene, MiniRouteParams args, CallbackVoid callback)
	{
		if (!isTimeToShow(args))
		{
			callback();
			return;
		}

		args.rateGamePopUpWasJustShown = true;
		startRateRoute(scene, callback);
	}
}
