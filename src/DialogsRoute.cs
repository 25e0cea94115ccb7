/// <summary>
/// Mini-route step that shows the pre-level dialog when the choose-level scene's collection has a
/// dialog keyed by the player's next level; any other scene or level continues at once through the
/// callback.
/// </summary>
public class DialogsRoute
{
	private static bool isDialogTime(Collection collection_info)
	{
		var next_level = LevelManager.Instance.playerNextLevel;
		if (collection_info.dialogs.ContainsKey(next_level))
		{
			return true;
		}
		return false;
	}
	public static void miniRoute(GameScene gscene, MiniRouteParams args, CallbackVoid callback)
	{
		var scene = gscene as ChooseLevelScene;
		if (scene == null)
		{
			callback();
			return;
		}

		var collection_info = scene._params.collection;
		if (!isDialogTime(collection_info))
		{
			callback();
			return;
		}

		DialogOverlay.showDialogBeforeLevel(scene, callback);
	}
}
