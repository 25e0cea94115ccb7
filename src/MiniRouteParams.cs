/// <summary>
/// Flags shared by the steps of one route run; tryShowPromo returns true only on its first call for
/// each instance.
/// </summary>
public class MiniRouteParams
{
	private bool _promo_shown;
	public bool freshStart;
	public bool hasJustWonLevel;
	public bool rateGamePopUpWasJustShown;
	public bool likePopUpWasJustShown;
	public bool inviteFriendsPopUpWasJustShown;

	public bool tryShowPromo()
	{
		if (_promo_shown)
		{
			return false;
		}
		_promo_shown = true;
		return true;
	}
}
