using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The hero says one dialog of a batch in a bubble over its head and the action ends with the
/// dialog. A batch id names either one dialog or the numbered set id_1, id_2, ... of which one is
/// picked at random. Without the dialog or a viewer the action ends at once.
/// </summary>
public class HeroAction_DialogBatch : HeroAction
{
	private readonly string batchId;

	public HeroAction_DialogBatch(string batchId)
	{
		this.batchId = batchId;
	}

	protected override void onStart()
	{
		if (!say(hero, batchId, delegate(bool success) { finish(true); }))
		{
			finish(true);
		}
	}

	/// <summary>
	/// Returns false when there was nothing to say; otherwise the callback runs when the dialog
	/// ends.
	/// </summary>
	public static bool say(Hero3D hero, string batchId, CallbackSuccess callback)
	{
		SerDialog dialog = pickDialog(batchId);
		TasksActionViewer viewer = TasksActionViewer.Instance;
		if (dialog == null || viewer == null || viewer.floatingDialogViewer == null || hero.walkContorller == null)
		{
			return false;
		}
		viewer.floatingDialogViewer.startDialog(dialog, hero.walkContorller.isoTr, callback);
		return true;
	}

	public static SerDialog pickDialog(string batchId)
	{
		if (batchId == null || WorldHolder.Instance == null || WorldHolder.Instance.dialogs == null)
		{
			return null;
		}
		SerAllDialogs dialogs = WorldHolder.Instance.dialogs;
		SerDialog single = dialogs.getDialog(batchId);
		if (single != null)
		{
			return single;
		}
		List<SerDialog> batch = new List<SerDialog>();
		for (int i = 1; ; i++)
		{
			SerDialog d = dialogs.getDialog(batchId + "_" + i);
			if (d == null)
			{
				break;
			}
			batch.Add(d);
		}
		if (batch.Count == 0)
		{
			return null;
		}
		return batch[Random.Range(0, batch.Count)];
	}
}
