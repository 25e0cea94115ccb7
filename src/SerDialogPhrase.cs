/// <summary>
/// One line of a dialog: who says it (a hero id of the map), the hero's mood picture (an emoji
/// key of MDialogHero; null for the default one) and the text, in English, translated when shown.
/// </summary>
public class SerDialogPhrase : JSONSupport
{
	public string heroId;
	public string heroEmoji;
	public string text;

	public override void fromJSON(JSONObject obj)
	{
		heroId = obj.getString("hero");
		heroEmoji = obj.getString("emoji");
		text = obj.getString("text");
	}
}
