/*
 * Opens the rate-the-game dialog on the MessagePopUp RateGamePopUp design. It also stores two
 * integers: whether the player has rated the game, and the launch number at which the dialog was
 * last shown.
 */
using UnityEngine;

public class RateGamePopUp
{
    const string STORAGE_LIKE_SHOWN = "rate.shown";
    const string STORAGE_LIKE_LIKED = "rate.liked";

    public static void create(GameScene parent,
                              CallbackVoid on_close,
                              CallbackVoid on_rate_click,
                              PopUp.Callback<MessagePopUp> callback = null)
    {
        var config = new MessagePopUp.Params();
        config.title = Translation._("Rate the game");
        config.buttonTitle = Translation._("Rate");
        config.onClose = on_close;
        config.onButtonClick = on_rate_click;

        MessagePopUp.createPopUp(parent, "RateGamePopUp", config, callback);
    }

    public static void markRated()
    {
		KeyValue.writeInt(STORAGE_LIKE_LIKED, 1);
    }

    public static void markShown()
    {
        var launch = Api.Instance.currentPlayer.launch;
        if (launch == 0)
        {
            launch = 1;
        }
        KeyValue.writeInt(STORAGE_LIKE_SHOWN, launch);
    }

    public static bool isRated()
    {
        var v = KeyValue.readInt(STORAGE_LIKE_LIKED, 0);
        return v > 0;
    }

    public static int getLastShownLaunch()
    {
        // Returns 0 when nothing has been stored.
        var launch = KeyValue.readInt(STORAGE_LIKE_SHOWN, 0);
        return launch;
    }
}
