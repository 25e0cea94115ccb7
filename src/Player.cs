using System.Collections.Generic;
using Sources.api.entities;


public class Player : PlayerShort
{
    /// <summary>
    /// Serialized as "launch" and read back in fromJSON.
    /// </summary>
    public int launch;  // number of game launches
    public long lastPaymentDate;  // timestamp of last received money, UTC, seconds

    public long unlimitedLifesStartTime;  // timestamp when free love was set, UTC, milliseconds
    public long unlimitedLifesDuration;  // duration of free love, milliseconds
    /// <summary>
    /// Remaining and timestamp fields let a paused unlimited-lives period be restored later.
    /// </summary>
    public long unlimitedLifesRemain;  // previous duration of free love
    public long unlimitedLifesRemainTimestamp;  // timestamp when previous free love was set, UTC, milliseconds

    public List<int> boosters = new List<int>();  // boosters params
    public List<PendingPayment> pendingPayments = new List<PendingPayment>();
    public List<int> paymentHistory = new List<int>();

    public long created;  // first game launch, UTC, seconds
    /// <summary>
    /// createdLocal is never read from or written to JSON, so it exists only in memory.
    /// </summary>
    public long createdLocal;  // real first game launch, UTC, seconds
    public long previousLaunch;  // previous game launch, UTC, seconds
    /// <summary>
    /// dailybonusDay is read from JSON and written by toJSON, so it survives a save
    /// and reload.
    /// </summary>
    public int dailybonusDay;  // current day of daily bonus
    public int finishedDay;  // previous finished day (when a reward is taken)
    public bool allowRewardedVideo;  // true if we want to show rewarded video
    public bool isDailyBonus;
    public int growUpEventLevel;
    public long growUpEventStart;
    public int growUpEventGiftLevel;
    public List<CompletedTask> completedTasks = new List<CompletedTask>();
    public List<string> referral = new List<string>();
    public long piggyStart;
    public int piggyCoins;
    public bool piggyFinished;
    public int piggyPass;

    /// <summary>
    /// Returns the first task with a matching id, or null when there is none.
    /// </summary>
    public CompletedTask getCompletedTaskById(int id)
    {
        foreach (CompletedTask task in completedTasks)
        {
            if (task.taskId == id)
                return task;
        }

        return null;
    }

    public override void fromJSON(JSONObject obj)
    {
        base.fromJSON(obj);
        launch = obj.getInt("launch");
        // Boosters are stored under the singular key "booster".
        boosters = JSONArray.readInt(obj.getArray("booster"));
        pendingPayments = JSONArray.read<PendingPayment>(obj.getArray("pendingPayments"));
        paymentHistory = JSONArray.readInt(obj.getArray("paymentHistory"));
        unlimitedLifesStartTime = obj.getLong("ulives_st");
        unlimitedLifesDuration = obj.getLong("ulives");
        unlimitedLifesRemain = obj.getLong("ulivesRemain");
        unlimitedLifesRemainTimestamp = obj.getLong("ulivesRemainTimestamp");
        created = obj.getLong("created");
        previousLaunch = obj.getLong("prev_launch");
        dailybonusDay = obj.getInt("dailybonusDay");
        // finishedDay uses the JSON key "day".
        finishedDay = obj.getInt("day");
        allowRewardedVideo = obj.getBool("allowRewardedVideo");
        isDailyBonus = obj.getBool("isDailyBonus");
        lastPaymentDate = obj.getLong("lastPayment");
        growUpEventLevel = obj.getInt("growUpEventLevel");
        growUpEventStart = obj.getLong("growUpEventStart");
        growUpEventGiftLevel = obj.getInt("growUpEventGiftLevel");
        // Without a "tasks" key the existing list is kept instead of being cleared.
        if (obj.hasKey("tasks"))
            completedTasks = CompletedTask.readArray(obj.getArray("tasks"));
        JSONArray array = obj.getArray("referral");
        if (array != null)
            referral = JSONArray.readString(array);
        piggyStart = obj.getLong("piggyStart");
        piggyCoins = obj.getInt("piggyCoins");
        piggyFinished = obj.getBool("piggyFinished");
        piggyPass = obj.getInt("piggyPass");
    }

    public override JSONObject toJSON()
    {
        JSONObject obj = base.toJSON();
        obj.set("launch", launch);
        obj.set("booster", JSONArray.toArray(boosters));
        obj.set("pendingPayments", JSONArray.toArray(pendingPayments));
        obj.set("paymentHistory", JSONArray.toArray(paymentHistory));
        obj.set("ulives_st", unlimitedLifesStartTime);
        obj.set("ulives", unlimitedLifesDuration);
        obj.set("ulivesRemain", unlimitedLifesRemain);
        obj.set("ulivesRemainTimestamp", unlimitedLifesRemainTimestamp);
        obj.set("created", created);
        obj.set("prev_launch", previousLaunch);
        obj.set("referral", JSONArray.toArray(referral));
        obj.set("tasks", CompletedTask.toArray(completedTasks));
        obj.set("dailybonusDay", dailybonusDay);
        obj.set("day", finishedDay);
        obj.set("allowRewardedVideo", allowRewardedVideo);
        obj.set("isDailyBonus", isDailyBonus);
        obj.set("lastPayment", lastPaymentDate);
        obj.set("growUpEventLevel", growUpEventLevel);
        obj.set("growUpEventStart", growUpEventStart);
        obj.set("growUpEventGiftLevel", growUpEventGiftLevel);
        obj.set("piggyStart", piggyStart);
        obj.set("piggyCoins", piggyCoins);
        obj.set("piggyFinished", piggyFinished);
        obj.set("piggyPass", piggyPass);
        return obj;
    }
}
