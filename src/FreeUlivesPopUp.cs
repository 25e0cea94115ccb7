/*
 * Builds a "Bonus" message popup for free unlimited lives, in the singular or plural form
 * depending on the hour count.
 */
using System.Collections.Generic;
using UnityEngine;

public class FreeUlivesPopUp
{
	public static void create(GameScene parent, int hours, CallbackVoid on_close, PopUp.Callback<MessagePopUp> callback = null)
	{
		MessagePopUp.Params params2 = new MessagePopUp.Params();
		params2.title = Translation._("Bonus");
		params2.onClose = on_close;
		// Closing the popup and pressing its button both run on_close.
		params2.onButtonClick = on_close;
		params2.message = string.Empty;
		params2.secondaryMessage = string.Empty;

		// Only counts above 1 use the plural text. For example, 3 gives the secondary text "3
		// hours", while 1 or less uses the singular "hour" and the fixed one-hour message.
		if (hours > 1)
		{
			params2.secondaryMessage = hours + " " + Translation._("hours");
			params2.message = Translation._("Congratulations! You get free unlimited lives for {hours_count} hours", new Dictionary<string, string> { { "hours_count", hours.ToString() } });
		}
		else
		{
			params2.secondaryMessage = hours + " " + Translation._("hour");
			params2.message = Translation._("Congratulations! You get free unlimited lives for 1 hour");
		}

		MessagePopUp.createPopUp(parent, "FreeUlivesPopUp", params2, callback);
	}
}
