using System.Collections.Generic;

/// <summary>
/// All dialogs of the map and the tutorials (dialogs.json), by id.
/// </summary>
public class SerAllDialogs : JSONSupport
{
	public Dictionary<string, SerDialog> dialogs = new Dictionary<string, SerDialog>();

	public override void fromJSON(JSONObject obj)
	{
		dialogs = new Dictionary<string, SerDialog>();
		foreach (SerDialog dialog in JSONArray.read<SerDialog>(obj.getArray("dialogs")))
		{
			dialogs[dialog.id] = dialog;
		}
	}

	/// <summary>
	/// Null for an unknown id; the callers then skip the dialog.
	/// </summary>
	public SerDialog getDialog(string id)
	{
		SerDialog dialog;
		if (id != null && dialogs.TryGetValue(id, out dialog))
		{
			return dialog;
		}
		return null;
	}
}
