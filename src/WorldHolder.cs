/*
 * Lazily created singleton that loads the world, tasks and dialogs from JSON text assets in
 * Resources. Loading is either synchronous through loadWorld or a coroutine loading task with
 * combined progress. Each set is read only while its field is null, so repeat calls reuse loaded
 * data. It then answers queries that turn a list of completed tasks into group states, hero spawn
 * points and group timers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WorldHolder
{
    /// <summary>
    /// Sums the three sub-progress slots and reports the total. Each sub-callback stores its own
    /// slot before notify, so the sum reaches 100 once world, tasks and dialogs sit at 50, 30 and
    /// 20.
    /// </summary>
    private class PercentsHolder
    {
        public int aTotal,bTotal,cTotal;
        readonly CallbackPercents percents;

        public PercentsHolder(CallbackPercents percents)
        {
            this.percents = percents;
        }

        public void notify()
        {
            percents(aTotal+bTotal+cTotal);
        }
    }

    /// <summary>
    /// Carries a coroutine's result back to the caller, since an iterator cannot return a value or
    /// take out parameters. value stays default when loading fails.
    /// </summary>
    private class Result<T>
    {
        public T value = default(T);
    }

    public SerWorld world;
    public SerAllTasks tasks;
    public SerAllDialogs dialogs;

    private bool isDebug;

    #region singleton
    private static WorldHolder instance;
    public static WorldHolder Instance
    { get
        {
            if (instance == null)
            {
                instance = new WorldHolder();
            }
            return instance;
        }
    }

    #endregion

    public void loadWorld(CallbackVoid callback = null, bool is_debug = false)
    {
        // Switching debug mode clears world and tasks so the *_test files are read next; dialogs
        // is kept because its file name does not depend on the mode. Example: loadWorld(null,
        // true) after a normal load reads world_test and tasks_test but keeps dialogs.
        if (isDebug != is_debug)
        {
            isDebug = is_debug;
            world = null;
            tasks = null;
        }

        if (world == null)
        {
            readWorldFromFile();
        }
        if (tasks == null)
        {
            readTasksFromFile();
        }
        if (dialogs == null)
        {
            readDialogsFromFile();
        }

        if (callback != null)
        {
            callback();
        }
    }

    private IEnumerator loadProductionWorldAsync(CallbackPercents percents)
    {
        var abcTotal = new PercentsHolder(percents);
        // The 50, 30 and 20 upper bounds are the same values written directly when a set is
        // already loaded. The summed total therefore ends at 100 whether a set is read or skipped.
        var aPercents = LoadingTaskList.createModifiedPercent((p)=> { abcTotal.aTotal = p;abcTotal.notify(); }, 0, 50);
        var bPercents = LoadingTaskList.createModifiedPercent((p) => { abcTotal.bTotal = p; abcTotal.notify(); }, 0, 30);
        var cPercents = LoadingTaskList.createModifiedPercent((p) => { abcTotal.cTotal = p; abcTotal.notify(); }, 0, 20);

        FirstSession.logFirstSessionStep(FirstSessionEvent.Loading_World_Start);

        var routines = new List<IEnumerator>();

        if (world == null)
        {
            routines.Add(readWorldFromFileAsync(aPercents));
        }
        else
        {
            abcTotal.aTotal = 50;
            abcTotal.notify();
        }

        if (tasks == null)
        {
            routines.Add(readTasksFromFileAsync(bPercents));
        }
        else
        {
            abcTotal.bTotal = 30;
            abcTotal.notify();
        }

        if (dialogs == null)
        {
            routines.Add(readDialogsFromFileAsync(cPercents));
        }
        else
        {
            abcTotal.cTotal = 20;
            abcTotal.notify();
        }

        // Routines are yielded one after another, so under Unity's coroutine runner each read
        // finishes before the next begins.
        for( int i=0;i< routines.Count;i++ )
        {
            yield return routines[i];
        }

        FirstSession.logFirstSessionStep(FirstSessionEvent.Loading_World_Finish);
    }


    void readWorldFromFile()
    {
        string worldFile = "world";
        if(isDebug)
        {
            worldFile = "world_test";
        }

        this.world = readResouceFromFile<SerWorld>(worldFile);
    }

    IEnumerator readWorldFromFileAsync(CallbackPercents percents)
    {
        string worldFile = "world";
        if (isDebug)
        {
            worldFile = "world_test";
        }
        var result = new Result<SerWorld>();
        yield return this.readResouceFromFileAsync<SerWorld>(worldFile, percents, result);
        this.world = result.value;
    }

    void readTasksFromFile()
    {
        string tasksFile = "tasks";
        if (isDebug)
        {
            tasksFile = "tasks_test";
        }

        this.tasks = readResouceFromFile<SerAllTasks>(tasksFile);
    }


    IEnumerator readTasksFromFileAsync(CallbackPercents percents )
    {
        string tasksFile = "tasks";
        if (isDebug)
        {
            tasksFile = "tasks_test";
        }

        var result = new Result<SerAllTasks>();
        yield return this.readResouceFromFileAsync<SerAllTasks>(tasksFile, percents, result);
        this.tasks = result.value;
    }


    void readDialogsFromFile()
    {

        this.dialogs = readResouceFromFile<SerAllDialogs>("dialogs");
    }

    IEnumerator readDialogsFromFileAsync(CallbackPercents percents)
    {
        var result = new Result<SerAllDialogs>();
        yield return this.readResouceFromFileAsync<SerAllDialogs>("dialogs", percents, result);
        this.dialogs = result.value;
    }


    public T readResouceFromFile<T>(string file_name) where T : JSONSupport, new()
    {
        TextAsset ta = Resources.Load<TextAsset>(file_name);
        string json = ta.text;
        JSONObject obj = new JSONObject(json);
        T res = JSONObject.read<T>(obj);
        return res;
    }


    /// <summary>
    /// Reports 10 once the asset is loaded and 70 after parsing the text. It then yields a frame
    /// and reports 100 after conversion to T. On a missing asset it only logs, leaving
    /// outResult.value at default. The caller's field then stays null, and the next load call
    /// retries it.
    /// </summary>
    IEnumerator readResouceFromFileAsync<T>(string file_name, CallbackPercents percents,Result<T> outResult) where T:JSONSupport,new()
    {
        ResourceRequest request = Resources.LoadAsync<TextAsset>(file_name);
        yield return request;

        TextAsset tas = request.asset as TextAsset;
        if (tas != null)
        {
            string json = tas.text;
            percents(10);

            JSONObject obj = new JSONObject(json);
            percents(70);
            yield return null;

            T result = JSONObject.read<T>(obj);

            percents(100);
            outResult.value = result;
        } else
        {
            Debug.LogException(new Exception("Can't load Resource " + file_name));
        }
    }

    /// <summary>
    /// Maps each completed task's group id to the state picked by its serverId. Tasks not found in
    /// tasks, tasks without a group and tasks with no state for that serverId are skipped. A later
    /// entry in list overwrites an earlier one for the same group.
    /// </summary>
    public Dictionary<string, string> getWorldState(List<CompletedTask> list)
    {
        Dictionary<string, string> result = new Dictionary<string, string>();
        foreach(CompletedTask ctask in list)
        {
            SerTask task = tasks.getTaskById(ctask.taskId);
            if (task!=null && task.groupId!=null)
            {
                string state = task.getStateByServerId(ctask.serverId);
                if (state != null)
                {
                    result[task.groupId] = state;
                }
            }
        }
        return result;
    }

    /// <summary>
    /// Takes every spawn point of days before the current day, with later days overwriting earlier
    /// ones per hero. The loop stops at the first day whose dayId is not below the current one. For
    /// the current day, points with taskId 0 always apply and others only once their task is in the
    /// done map. Example: hero A at X on day 1 and at Y on current day 2 under undone task 5 stays
    /// at X. With no current day, every day's points are taken.
    /// </summary>
    public Dictionary<string,string> getHeroSpawningPoints(List<CompletedTask> list )
    {
        Dictionary<int,int> map = TaskManager.Instance.createDoneMap(list);
        SerTaskDay cday =  TaskManager.Instance.getCurrentDayQuick(map);

        Dictionary<string, string> spawns = new Dictionary<string, string>();
        foreach (SerTaskDay day in tasks.days)
        {
            if (cday == null || day.dayId < cday.dayId)
            {
                foreach (SerTaskSpawningPoint spawningPoint in day.spawningPoints)
                {
                    spawns[spawningPoint.heroId] = spawningPoint.isoId;
                }
            } else
            {
                break;
            }
        }
        if (cday != null)
        {
            foreach (SerTaskSpawningPoint spawningPoint in cday.spawningPoints)
            {
                if (spawningPoint.taskId == 0 || map.ContainsKey(spawningPoint.taskId))
                {
                    spawns[spawningPoint.heroId] = spawningPoint.isoId;
                }
            }
        }
        return spawns;
    }

    public Dictionary<string, TimerInfo> getTimerGroups(List<CompletedTask> list)
    {
        Dictionary<string, TimerInfo> result = new Dictionary<string, TimerInfo>();
        foreach (CompletedTask ctask in list)
        {
            SerTask task = tasks.getTaskById(ctask.taskId);
            // Only completions with serverId 1 can produce a timer.
            if (task != null && task.groupId != null && ctask.serverId==1 )
            {
                TimerInfo info = TaskManager.Instance.getTaskTimer(task);
                if (info!=null)
                {
                    result[task.groupId] = info;
                }
            }
        }
        return result;
    }

    public LoadingTask getLoadingTask()
    {
        // Entry point for the coroutine path; the loader runs through the returned LoadingTask.
        return new LoadingTaskCoroutineSimple(loadProductionWorldAsync, null);
    }
}
