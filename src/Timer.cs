/*
 * Holds the state of a running timer. It also converts completed-task records to and from compact
 * JSON arrays: zero fields at the end are dropped on write and default to zero on read.
 */
using System;

public class TimerInfo
{
    public long finishedAtTime;
    public long duration;
    public int coinsToFinish;
    public bool finished;
    public SerTask task;

    /// <summary>
    /// The division truncates toward zero, so a difference of 1999 gives 1, and a past finish time
    /// gives zero or a negative count.
    /// </summary>
    public long getSecondsTillEnd() => (finishedAtTime - TimeUtilsMS.Now) / 1000;
}

public class CompletedTask
{
    public int taskId;
    public int serverId;
    public long endTime;
    public int coinsPrize;

    public static JSONArray toArray(System.Collections.Generic.List<CompletedTask> list)
    {
        JSONArray arr = new JSONArray();
        foreach (CompletedTask ct in list)
        {
            JSONArray task = new JSONArray();
            task.root.Add(ct.taskId);
            task.root.Add(ct.serverId);
            // endTime is written whenever coinsPrize follows it, even when endTime is zero, so
            // coinsPrize always sits at index 3. For example, {5,2,0,50} keeps its 0.
            if (ct.endTime != 0 || ct.coinsPrize != 0)
                task.root.Add(ct.endTime);
            if (ct.coinsPrize != 0)
                task.root.Add(ct.coinsPrize);
            arr.root.Add(task.root);
        }
        return arr;
    }

    public static System.Collections.Generic.List<CompletedTask> readArray(JSONArray arr)
    {
        var list = new System.Collections.Generic.List<CompletedTask>();
        for (int i = 0; i < arr.Count; i++)
        {
            JSONArray a = arr.getArray(i);
            // Entries with fewer than two elements are skipped. A missing endTime or coinsPrize
            // stays 0, which mirrors toArray.
            if (a.Count < 2)
                continue;
            CompletedTask ct = new CompletedTask();
            ct.taskId = a.getInt(0);
            ct.serverId = a.getInt(1);
            if (a.Count >= 3)
                ct.endTime = a.getLong(2);
            if (a.Count >= 4)
                ct.coinsPrize = a.getInt(3);
            list.Add(ct);
        }
        return list;
    }
}
