using System.Collections.Generic;

/// <summary>
/// A dialog of dialogs.json: its id and its phrases in the order they are shown.
/// </summary>
public class SerDialog : JSONSupport
{
	public string id;
	public List<SerDialogPhrase> phrases = new List<SerDialogPhrase>();

	public override void fromJSON(JSONObject obj)
	{
		id = obj.getString("id");
		phrases = JSONArray.read<SerDialogPhrase>(obj.getArray("phrases"));
	}
}
