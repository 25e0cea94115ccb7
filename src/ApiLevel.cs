using UnityEngine;

/// <summary>
/// Server calls about the player's progress on the map. A task approval is applied to the player
/// at once as a pending action (so it holds offline and across restarts) and reported to the
/// server, which gets the queued actions with the same request.
/// </summary>
public class ApiLevel
{
	private const string APPROVE_TASK_URL = "/play/approve-task/";

	private string _player_id;

	/// <summary>
	/// Runs on every login: the calls from now on are for the signed-in player.
	/// </summary>
	public void init()
	{
		_player_id = Api.Instance.currentPlayer.playerId;
	}

	/// <summary>
	/// Marks the task with the given server state (ServerID_Timer while its timer runs,
	/// ServerID_Done when done); timer is the timer's end on the server's clock, 0 for none.
	/// </summary>
	public void approveTask(int task_id, int server_id, long timer)
	{
		ApproveTaskAction action = new ApproveTaskAction();
		action.taskId = task_id;
		action.serverId = server_id;
		action.timer = timer;
		ApiPendingActions.Instance.addAction(action);

		if (!ApiOnline.isOnline)
			return;

		JSONObject data = new JSONObject();
		data.set("taskId", task_id);
		data.set("serverId", server_id);
		data.set("timer", timer);
		Api.Instance.apiAuthRequest(APPROVE_TASK_URL, data, delegate(bool success, JSONType result)
		{
			if (!success)
				Debug.LogWarning("[ApiLevel] approveTask not confirmed task=" + task_id + " player=" + _player_id);
		});
	}

	public static void relogin()
	{
		_instance = null;
	}

	#region Singleton

	private static ApiLevel _instance = null;

	public static ApiLevel Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new ApiLevel();
			}
			return _instance;
		}
	}

	#endregion
}
