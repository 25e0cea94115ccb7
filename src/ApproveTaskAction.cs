/// <summary>
/// Records that a task was approved on a given server at a given time. The three fields travel as
/// the action's JSON parameters and, when applied, become a CompletedTask entry in the player's
/// completedTasks list.
/// </summary>
public class ApproveTaskAction : PendingAction
{
    public int taskId;
    public int serverId;
    public long timer;

    public ApproveTaskAction() : base(PendingAction.Type.ApproveTask)
    {
    }

    protected override JSONObject getActionParams()
    {
        var obj = new JSONObject();
        obj.set("taskId", taskId);
        obj.set("serverId", serverId);
        obj.set("timer", timer);
        return obj;
    }

    protected override void readActionParams(JSONObject obj)
    {
        taskId = obj.getInt("taskId");
        serverId = obj.getInt("serverId");
        timer = obj.getLong("timer");
    }

    public override void updatePlayer(Player player)
    {
        var task = player.getCompletedTaskById(taskId);
        // The lookup by taskId means applying the action again updates the existing entry instead
        // of adding a duplicate, and taskId itself is never changed.
        if (task == null)
        {
            var completedTask = new CompletedTask();
            completedTask.serverId = serverId;
            completedTask.taskId = taskId;
            completedTask.endTime = timer;
            player.completedTasks.Add(completedTask);
        }
        else
        {
            task.serverId = serverId;
            task.endTime = timer;
        }
    }

    public override bool shouldBeRepeated()
    {
        return true;
    }

    public static ActionCreator getCreator()
    {
        return delegate { return new ApproveTaskAction(); };
    }
}
