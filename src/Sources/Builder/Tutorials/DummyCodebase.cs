/*
 * Records gameplay changes, such as passed levels, spent coins, used boosters and gifts, as typed
 * actions. Each action is applied to the local player at once and kept in a per-player store until
 * delivery is confirmed. Alongside this sit helpers for banner and rewarded-video ads, tutorial
 * input and per-level analytics. Each action serializes as a type number plus a data object, and
 * reading goes through a static registry of creators keyed by that number, so a type must be
 * registered before stored actions of it can load. The holder moves repeatable actions to an
 * unconfirmed list when they are taken, clears that list on confirm, and on load puts unconfirmed
 * ones back in front of pending, so they survive a restart between sending and confirming. Banners
 * cycle between a provider's queue and a screen place, and rewarded ads allow one outstanding
 * callback at a time.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/* ScoreData.cs */
public class ScoreData : JSONSupport {
    public int level;
    public int score;
    public string sign;
    public int piggyCoins;
    public string playerId = null;


    /// <summary>
    /// Recomputes sign only when there is none yet or the stored playerId differs from the current
    /// player's, so for the same player a later change to level or score keeps the old sign. The
    /// hashed text is playerId, level plus one and score joined by colons: player "p" on level 4
    /// with score 120 hashes "p:5:120". playerId is then set to the current player.
    /// </summary>
    public void rebuildHash() {
        String newPlayerId = Api.Instance.currentPlayer.playerId;
        if (sign == null || playerId != newPlayerId) {
            String newHash = Crypto.hash64(Api.Instance.currentPlayer.playerId + ":" + (level + 1) + ":" + score);
            sign = newHash;
            playerId = Api.Instance.currentPlayer.playerId;
        }
    }

    /// <summary>
    /// Reads every field and then calls rebuildHash. A record stored under another player is
    /// re-signed and re-owned by the current one, while a matching playerId keeps the stored sign.
    /// </summary>
    public override void fromJSON( JSONObject obj ) {
        level = obj.getInt( "level" );
        score = obj.getInt( "score" );
        sign = obj.getString( "sign" );
        playerId = obj.getString( "playerId" );
        piggyCoins = obj.getInt( "piggyCoins" );
        rebuildHash();
    }

    public override JSONObject toJSON() {
        JSONObject obj = new JSONObject();

        // Runs before writing so the emitted sign and playerId match the current player, which
        // makes toJSON read Api.Instance.currentPlayer every time.
        rebuildHash();

        obj.set( "level", level );
        obj.set( "score", score );
        obj.set( "sign", sign );
        obj.set( "playerId", playerId );
        obj.set( "piggyCoins", piggyCoins );

        return obj;
    }
}
/* files: iso_main/Assets/Source/Api/LevelPassedAction.cs */

public class LevelPassedAction : PendingAction {
    /// <summary>
    /// Null when built through getCreator until readActionParams runs; getActionParams and
    /// updatePlayer dereference it.
    /// </summary>
    public ScoreData scoreData;

    public LevelPassedAction(ScoreData scoreData) : base(Type.LevelPassed) {
        this.scoreData = scoreData;
    }

    protected override JSONObject getActionParams() {
        return scoreData.toJSON();
    }

    protected override void readActionParams(JSONObject obj) {
        scoreData = JSONObject.read< ScoreData >(obj);
    }

    /// <summary>
    /// Pads player.level with zeros up to the passed index, then credits score, coins and piggy
    /// coins only if that slot is still 0, so applying the same action again adds nothing. For
    /// level 3 with a list of count 2, two zeros are added to reach count 4 before slot 3 is
    /// checked. A negative level is ignored.
    /// </summary>
    public override void updatePlayer(Player player) {
        ScoreData vScoreData = scoreData;

        int level = vScoreData.level;
        if (level < 0)  {
            return;
        }

        while (level >= player.level.Count) {
            player.level.Add(0);
        }

        if (player.level[level] == 0) {
            player.level[level] = vScoreData.score;
            player.coins += vScoreData.score;
            player.piggyCoins += vScoreData.piggyCoins;
        }
    }

    /// <summary>
    /// Returning true keeps this action in the holder's unconfirmed list after it is taken for
    /// sending, so it is restored on the next load if delivery is never confirmed.
    /// </summary>
    public override bool shouldBeRepeated() {
        return true;
    }

    public static ActionCreator getCreator() {
        // Builds an empty shell with null scoreData; readPendingAction fills it through
        // readActionParams right after.
        return () => { return new LevelPassedAction(null); };
    }
}
/* files: iso_main/Assets/Source/Api/PendingAction.cs */

public class PendingAction : JSONSupport {
    /// <summary>
    /// These numbers are what toJSON writes under "type" and what readPendingAction casts back, so
    /// renumbering a member makes stored actions load as another type or be dropped. Obsolete
    /// members still hold their numbers.
    /// </summary>
    public enum Type {
        LevelPassed = 1,
        ApproveTask = 2,
        UseCoins = 3,
        BuyInnerProduct = 4,
        UseBooster = 5,
        DailyBonusReward = 6,
        UnlimitedLivesGift = 7,
        ChangeNickname = 8,
        FinishDay = 9,
        PrizeForTask = 10,
        [Obsolete]
        BonusLevelReset = 11,
        [Obsolete]
        BonusLevelPassed = 12,
        [Obsolete]
        BonusWinReward = 13,
        RewardedVideo = 14,
        GrowUpEventGift = 15,
        GrowUpEventStart = 16,
        PiggyStartEvent = 17,
        PiggyFinishEvent = 18,
    }

    public delegate PendingAction ActionCreator();

    /// <summary>
    /// Static registry shared by all reads; registering the same type twice keeps the last creator.
    /// A type with no entry is skipped when stored actions are read.
    /// </summary>
    private static readonly Dictionary<Type, ActionCreator> creators = new Dictionary<Type, ActionCreator>();

    public Type type;

    protected PendingAction(Type type) {
        this.type = type;
    }

    public static void registerActionType(Type type, ActionCreator creator) {
        creators[type] = creator;
    }

    /// <summary>
    /// The default parameters are an empty object, for types that carry no data. Subclasses
    /// override this together with readActionParams so that what is written can be read back.
    /// </summary>
    protected virtual JSONObject getActionParams() {
        return JSONObject.createEmpty();
    }

    protected virtual void readActionParams(JSONObject obj) {}

    /// <summary>
    /// Applies the action's effect to a player. The holder calls it when the action is added and
    /// again each time it replays its pending list. Overrides such as LevelPassedAction guard with
    /// state checks, while others apply their change on every call.
    /// </summary>
    public virtual void updatePlayer(Player player) {}

    /// <summary>
    /// False means the action is not kept after takePendingActions; overrides return true to keep a
    /// copy until confirmDelivery.
    /// </summary>
    public virtual bool shouldBeRepeated() {
        return false;
    }

    /// <summary>
    /// Sealed so every action writes the same envelope: the enum's integer under "type" and the
    /// getActionParams object under "data".
    /// </summary>
    public sealed override JSONObject toJSON() {
        JSONObject obj = new JSONObject();
        obj.set("type", (int)type);
        obj.set("data", getActionParams());

        return obj;
    }

    /// <summary>
    /// Instance reading is blocked because the concrete class is only known after reading "type";
    /// readPendingActions creates the right subclass instead.
    /// </summary>
    public sealed override void fromJSON(JSONObject obj) {
        throw new NotImplementedException("Use static method instead");
    }

    /// <summary>
    /// Looks up the creator for the stored type number, builds an empty action and lets it read the
    /// "data" object. An unregistered number gives null.
    /// </summary>
    private static PendingAction readPendingAction(JSONObject obj) {
        PendingAction.Type type = (PendingAction.Type)obj.getInt("type");

        if (!creators.ContainsKey(type)) {
            return null;
        }

        ActionCreator creator = creators[type];
        PendingAction action = creator.Invoke();
        action.readActionParams(obj.getObject("data"));

        return action;
    }

    /// <summary>
    /// Reads each element in order and leaves out those that readPendingAction returns null for, so
    /// the result may be shorter than the array.
    /// </summary>
    public static List<PendingAction> readPendingActions(JSONArray arr) {
        List<PendingAction> list = new List<PendingAction>();

        for (int i = 0; i < arr.Count; i++) {
            PendingAction action = readPendingAction(arr.getObject(i));
            if (null != action) {
                list.Add(action);
            }
        }

        return list;
    }
}
/* files: iso_main/Assets/Source/Api/PendingActionsHolder.cs */

public class PendingActions_PlayerHolder : JSONSupport {
    private const string PendingActionsKey = "PENDING_ACTIONS_KEY_PLACEHOLDER";
    /// <summary>
    /// pending_actions holds actions not yet taken for sending; notconfirmed_actions holds
    /// repeatable ones that were taken but not yet confirmed. save persists both lists together.
    /// </summary>
    private List<PendingAction> pending_actions = new List<PendingAction>();
    private List<PendingAction> notconfirmed_actions = new List<PendingAction>();
    public string playerId;

    /// <summary>
    /// Parameterless form used for reading from storage; playerId stays null until set.
    /// </summary>
    public PendingActions_PlayerHolder () {}

    public PendingActions_PlayerHolder(string playerId) {
        this.playerId = playerId;
    }

    /// <summary>
    /// Writes the whole holder under a key derived from playerId. takePendingActions,
    /// confirmDelivery, returnPendingActions and addAction call this after changing a list.
    /// </summary>
    public void save() {
        SecuredKeyValue.writeToFile(getStorageKey(playerId), this, PendingActionsKey);
    }

    /// <summary>
    /// Gets the list of pending actions
    /// and then call confirmDelivery or returnPendingActions
    /// </summary>
    public List<PendingAction> takePendingActions() {
        // The caller receives the old list object itself, and pending_actions is replaced by a
        // fresh list rather than cleared. Of the taken actions, only those whose shouldBeRepeated
        // is true become the new unconfirmed list, replacing any earlier one. For pending
        // [LevelPassed, UseCoins], both are returned, pending becomes empty and unconfirmed holds
        // only LevelPassed. If nothing is pending, nothing is saved.
        List<PendingAction> res = pending_actions;

        if (res.Count > 0) {
            pending_actions = new List<PendingAction>();
            notconfirmed_actions = new List<PendingAction>();

            foreach (PendingAction a in res) {
                if (a.shouldBeRepeated()) {
                    notconfirmed_actions.Add(a);
                }
            }

            save();
        }

        return res;
    }

    /// <summary>
    /// Drops the unconfirmed copies once delivery succeeded and saves only if there was something
    /// to drop.
    /// </summary>
    public void confirmDelivery() {
        if (notconfirmed_actions.Count > 0) {
            notconfirmed_actions = new List<PendingAction>();

            save();
        }        
    }

    /// <summary>
    /// Puts a failed batch back in front of anything added since it was taken, keeping the original
    /// order. The passed list itself is extended and becomes the new pending list. Unconfirmed
    /// actions are cleared because the returned list already includes them. For returned [A, B] and
    /// new pending [C], pending becomes [A, B, C]. An empty list changes nothing.
    /// </summary>
    public void returnPendingActions(List<PendingAction> list) {
        if (list.Count > 0) {
            Debug.LogWarning("Pending action returned=" + list.Count);

            list.AddRange(pending_actions);
            pending_actions = list;
            notconfirmed_actions = new List<PendingAction>();

            save();
        }
    }

    public void updatePlayer(Player player) {
        // Applies every pending action to the given player in list order, using each action's own
        // updatePlayer rules.
        foreach (PendingAction action in pending_actions) {
            action.updatePlayer(player);
        }
    }

    public bool hasPendingActions() {
        return pending_actions.Count > 0;
    }

    public int getPendingCount() {
        return pending_actions.Count;
    }

    /// <summary>
    /// Add an action to the pending list
    /// </summary>
    /// <param name="action">Action to add</param>
    public void addAction(PendingAction action) {
        // The action takes effect on the current player immediately, listeners are notified and
        // the holder is saved, so the change survives a restart before it is sent.
        pending_actions.Add(action);
        action.updatePlayer(Api.Instance.currentPlayer);
        Api.Instance.notifyPlayerUpdated();
        save();
    }

    /// <summary>
    /// Unconfirmed actions left from a session that took them but never confirmed them are moved in
    /// front of pending ones, so they are sent again. This does not save; the moved state is
    /// written by the next save.
    /// </summary>
    public void findUnconfirmedActions() {
        if (notconfirmed_actions.Count > 0) {
            Debug.LogWarning("Not confirmed actions found!! " + notconfirmed_actions.Count);

            notconfirmed_actions.AddRange(pending_actions);
            pending_actions = notconfirmed_actions;
            notconfirmed_actions = new List<PendingAction>();
        }
    }

    #region FlipFlop support
    /// <summary>
    /// A key missing from the object leaves that list as it was, which is empty for a freshly built
    /// holder. Actions of unregistered types are dropped while reading.
    /// </summary>
    public override void fromJSON(JSONObject obj) {
        if (obj.hasKey("a")) 
        {
            pending_actions = PendingAction.readPendingActions(obj.getArray("a"));
        }

        if (obj.hasKey("nc")) {
            notconfirmed_actions = PendingAction.readPendingActions(obj.getArray("nc"));
        }
    }

    public override JSONObject toJSON() {
        JSONObject obj = new JSONObject();

        obj.set<PendingAction>("a", pending_actions);
        obj.set<PendingAction>("nc", notconfirmed_actions);

        return obj;
    }

    /// <summary>
    /// Player id "42" maps to key "pending.42"; a null id gives "pending.".
    /// </summary>
    static string getStorageKey(string player_id) {
        return "pending." + player_id;
    }

    /// <summary>
    /// Reads the stored holder for a player through SecuredKeyValue. When one is found, its
    /// unconfirmed actions are restored to the pending list before it is returned; a null read is
    /// returned as is.
    /// </summary>
    public static PendingActions_PlayerHolder getFromStorage(string player_id) {
        string key = getStorageKey(player_id);
        PendingActions_PlayerHolder holder = SecuredKeyValue.readFromFileMigrating<PendingActions_PlayerHolder>(key, null, PendingActionsKey);

        if (holder != null)
        {
            holder.findUnconfirmedActions();
        }

        return holder;
    }
    #endregion
}
/* files: iso_main/Assets/Source/Api/PrizeForTaskAction.cs */

public class PrizeForTaskAction : PendingAction {
    public int taskId;
    public int coins;

    public PrizeForTaskAction() : base(Type.PrizeForTask) { }

    protected override JSONObject getActionParams() {
        JSONObject obj = new JSONObject();
        obj.set("taskId", taskId);
        obj.set("coins", coins);
        return obj;
    }

    protected override void readActionParams(JSONObject obj) {
        taskId = obj.getInt("taskId");
        coins = obj.getInt("coins");
    }

    /// <summary>
    /// If the task is not recorded yet, a CompletedTask is added with serverId 10, this taskId and
    /// the coin prize; otherwise only its prize is overwritten. Coins are added in both branches,
    /// so each application of this action credits coins again.
    /// </summary>
    public override void updatePlayer(Player player) {
        CompletedTask task = player.getCompletedTaskById(taskId);
        if (task == null) {
            task = new CompletedTask();
            task.serverId = 10;
            task.taskId = taskId;
            task.coinsPrize = coins;
            player.completedTasks.Add(task);
        } else {
            task.coinsPrize = coins;
        }

        PendingActionsUtils.addCoins(player, coins);
    }

    public override bool shouldBeRepeated() {
        return true;
    }

    public static ActionCreator getCreator() {
        return () => { return new PrizeForTaskAction(); };
    }
}
/* files: iso_main/Assets/Source/Api/RewardedVideoAction.cs */
public class RewardedVideoAction : PendingAction
{
    /// <summary>
    /// Must be set before getActionParams, which calls gift.toJSON().
    /// </summary>
    public BonusGift gift;

    public RewardedVideoAction() : base(Type.RewardedVideo) { }

    protected override JSONObject getActionParams()
    {
        var json = new JSONObject();
        json.set("gift", gift.toJSON());
        return json;
    }

    protected override void readActionParams(JSONObject obj)
    {
        gift = JSONObject.read<BonusGift>(obj.getObject("gift"));
    }

    /// <summary>
    /// The reward applies only while player.allowRewardedVideo is true, and the flag is cleared
    /// afterwards, so another application does nothing until something sets the flag again.
    /// Unlimited lives start at TimeUtilsMS.Now. This type keeps the default shouldBeRepeated of
    /// false.
    /// </summary>
    public override void updatePlayer(Player player)
    {
        if (player.allowRewardedVideo)
        {
            PendingActionsUtils.addGift(player, gift, TimeUtilsMS.Now);
            player.allowRewardedVideo = false;
        }
    }

    public static ActionCreator getCreator()
    {
        return () => { return new RewardedVideoAction(); };
    }
}
/* files: iso_main/Assets/Source/Api/UnlimitedLivesGiftAction.cs */
public class UnlimitedLivesGiftAction : PendingAction
{
    /// <summary>
    /// Stored with the action so every application starts unlimited lives from the same moment, not
    /// from the time of application.
    /// </summary>
    public long transactionTime;
    public BonusGift gift;

    public UnlimitedLivesGiftAction() : base(Type.UnlimitedLivesGift) { }

    protected override JSONObject getActionParams() {
        JSONObject obj = new JSONObject();
        obj.set("transactionTime", transactionTime);
        obj.set("gift", gift.toJSON());
        return obj;
    }

    protected override void readActionParams(JSONObject obj) {
        gift = JSONObject.read<BonusGift>(obj.getObject("gift"));
        transactionTime = obj.getLong("transactionTime");
    }

    public override void updatePlayer(Player player)
    {
        PendingActionsUtils.addGift(player, gift, transactionTime);
    }

    public override bool shouldBeRepeated() {
        return true;
    }

    public static ActionCreator getCreator() {
        return () => { return new UnlimitedLivesGiftAction(); };
    }
}
/* Assets/Source/Api/UseBoosterAction.cs */

public class UseBoosterAction : PendingAction
{
    /// <summary>
    /// One action can record several uses. Each entry, duplicates included, removes one unit from
    /// that booster slot in updatePlayer.
    /// </summary>
    private List<int> booster_server_ids = new List<int>();

    public UseBoosterAction() : base(Type.UseBooster) {}

    public void useBooster(int server_id) 
    {
        booster_server_ids.Add(server_id);
    }

    protected override JSONObject getActionParams() 
    {
        JSONObject obj = new JSONObject();
        obj.set("booster", JSONArray.toArray(booster_server_ids));
        return obj;
    } 

    protected override void readActionParams(JSONObject obj) 
    {
        booster_server_ids = JSONArray.readInt(obj.getArray("booster"));
    }

    public override void updatePlayer(Player player) 
    {
        foreach (int server_id in booster_server_ids) 
        {
            PendingActionsUtils.subtractBoosterByServerId(player, server_id, 1);
        }
    }

    public static ActionCreator getCreator() 
    {
        return ()=> { return new UseBoosterAction(); };
    }
}

/* Assets/Source/Api/UseCoinsAction.cs */
public class UseCoinsAction : PendingAction
{
    public int coins;

    public UseCoinsAction() : base(Type.UseCoins) { }

    protected override JSONObject getActionParams() {
        JSONObject obj = new JSONObject();
        obj.set("coins", coins);
        return obj;
    }

    protected override void readActionParams(JSONObject obj) {
        coins = obj.getInt("coins");
    }

    /// <summary>
    /// subtractCoins clamps the result at zero. This action is not repeated, so the holder drops it
    /// once it is taken.
    /// </summary>
    public override void updatePlayer(Player player) {
        PendingActionsUtils.subtractCoins(player, coins);
    }

    public static ActionCreator getCreator() {
        return () => { return new UseCoinsAction(); };
    }
}
/* files: iso_main/Assets/Source/Api/Utils/PendingActionsUtils.cs */
public class PendingActionsUtils {
    /// <summary>
    /// Grows player.boosters with zeros until the server id is a valid index, then subtracts,
    /// clamping at zero. For boosters [3], id 2 and quantity 1, the list becomes [3, 0, 0] and slot
    /// 2 stays 0.
    /// </summary>
    public static void subtractBoosterByServerId(Player player, int booster_server_id, int quantity) {
        while (player.boosters.Count <= booster_server_id) {
            player.boosters.Add(0);
        }

        if (player.boosters[booster_server_id] >= quantity) {
            player.boosters[booster_server_id] -= quantity;
        } else {
            player.boosters[booster_server_id] = 0;
        }
    }

    /// <summary>
    /// Uses the same padding as subtractBoosterByServerId, then adds with no upper limit.
    /// </summary>
    public static void addBoosterByServerId(Player player, int server_id, int quantity)
    {
        while (player.boosters.Count <= server_id)
        {
            player.boosters.Add(0);
        }

        player.boosters[server_id] += quantity;
    }

    public static void addBoosterByBoosterId(Player player, Booster booster, int quantity)
    {
        // Maps the booster to its server id through BoosterManager, which decides the list slot it
        // lands in.
        int server_id = BoosterManager.Instance.getServerIdByBooster(booster);
        addBoosterByServerId(player, server_id, quantity);
    }

    /// <summary>
    /// 30 coins minus 50 leaves 0, not -20.
    /// </summary>
    public static void subtractCoins(Player player, int coins) {
        player.coins -= coins;
        if (player.coins < 0) {
            player.coins = 0;
        }
    }

    public static void addCoins(Player player, int coins) {
        player.coins += coins;
    }

    /// <summary>
    /// Merges a lives period starting at startTime into the player's current one, judged against
    /// server time. A grant that has already ended by server now is ignored. If it starts after the
    /// current period ends, the period restarts at startTime with nothing left; otherwise the
    /// remaining time drops by the time since the last remain timestamp. Duration is then added to
    /// both the remaining and the total time. With start 1000, duration 500 and remain 500 stamped
    /// at 1000, a grant at 1200 for 300 gives remain 500 - 200 + 300 = 600, duration 800 and stamp
    /// 1200.
    /// </summary>
    public static void addUnlimitedLives(Player player, long startTime, long duration)
    {
        long server_now = Api.Instance.clientTimeToServer(TimeUtilsMS.Now);

        long new_finish_time = startTime + duration;
        long current_finish_time = player.unlimitedLifesStartTime + player.unlimitedLifesDuration;
        if(new_finish_time > server_now) 
        {
            if(startTime > current_finish_time)
            {
                player.unlimitedLifesStartTime = startTime;
                player.unlimitedLifesRemain = 0;
                player.unlimitedLifesDuration = 0;
            } 
            else 
            {
                long offset = startTime - player.unlimitedLifesRemainTimestamp;
                player.unlimitedLifesRemain -= offset;
            }

            player.unlimitedLifesRemain += duration;
            player.unlimitedLifesDuration += duration;
            player.unlimitedLifesRemainTimestamp = startTime;
        }
    }

    /// <summary>
    /// Applies each part of a gift independently: coins when positive, every booster entry through
    /// its server id, and unlimited lives starting at transaction_time when the gift carries any.
    /// </summary>
    public static void addGift(Player player, BonusGift gift, long transaction_time)
    {
        if (gift.coins > 0) player.coins += gift.coins;

        foreach (var booster_n_quantity_pair in gift.boosters)
        {
            var booster = booster_n_quantity_pair.Key;
            int quantity = booster_n_quantity_pair.Value;
            addBoosterByBoosterId(player, booster, quantity);
        }

        if (gift.unlimitedLivesTime > 0)
        {
            addUnlimitedLives(player, transaction_time, gift.unlimitedLivesTime);
        }
    }
}
/* iso_main/Assets/Source/Builder/Tutorials/BuilderTutorialUtilities.cs */

namespace Sources.Builder.Tutorials
{
    public static class BuilderTutorialUtilities
    {
        /// <summary>
        /// Keeps the rendered buildings that are of type T or derive from it, in renderedBuildings
        /// order.
        /// </summary>
        private static List<T> getBuildingsByType<T>(WorldRenderer worldRenderer) where T : BuildingBase
        {
            var result = new List<T>();

            foreach (var building in worldRenderer.renderedBuildings)
            {
                var wantedBuilding = building as T;
                if(wantedBuilding != null)
				{
                    result.Add(wantedBuilding);
				}
            }

            return result;
        }

        /// <summary>
        /// Returns the first match in that order, or null when the renderer shows none.
        /// </summary>
        public static T getBuildingByType<T>(WorldRenderer worldRenderer) where T : BuildingBase
        {
            var buildingsList = getBuildingsByType<T>(worldRenderer);

            if (buildingsList.Count > 0)
            {
                return buildingsList[0];
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Projects the building's world position to screen pixels with the input camera, then back
        /// into the world with the camera that renders the target's layer, and finally into the
        /// target transform's local space. The screen point is held as a Vector2, so
        /// ScreenToWorldPoint gets depth 0, and the z of the local result is dropped on return.
        /// </summary>
        public static Vector2 convertMapToScreenCoordinates(Transform buildingTransform, IsoInput input, Transform transformLocalCoordinatesTo)
        {
            Vector2 screenPoint = input._camera.WorldToScreenPoint(buildingTransform.position);

            Camera cameraForLayer = NGUITools.FindCameraForLayer(transformLocalCoordinatesTo.gameObject.layer);
            Vector3 worldPoint = cameraForLayer.ScreenToWorldPoint(screenPoint);
            Vector3 localPosition = transformLocalCoordinatesTo.transform.InverseTransformPoint(worldPoint);

            return localPosition;
        }

        /// <summary>
        /// Locks drag and zoom for the tutorial. releaseSceneAfterTutorialEnd must be called to
        /// restore them, as nothing else here clears these flags.
        /// </summary>
        public static void prepareSceneForTutorialStart(ChooseLevelScene scene)
        {
            var input = scene.worldRenderer.input;
            input.ignoreDrag = true;
            input.ignoreZoom = true;
        }

        public static void releaseSceneAfterTutorialEnd(ChooseLevelScene scene)
        {
            var input = scene.worldRenderer.input;
            input.ignoreDrag = false;
            input.ignoreZoom = false;
        }
    }
}
/* files: iso_main/Assets/Source/Sources/Prefabs/Events/BannerAds.cs */

public class BannerAds {
    /// <summary>
    /// Keys providers in BannerAds, and BannerPlace lists them in the order they are tried.
    /// </summary>
    public enum ProviderId {
        AdmobNativeExpress = 0,
        FacebookNative = 1,
        FacebookNative_Zone2 = 2,
        FacebookNative_Zone3 = 3,
    }

    public class Banner {
        public Provider provider;
        
        /// <summary>
        /// timeShown accumulates seconds across impressions; lastShowTime marks the start of the
        /// current one.
        /// </summary>
        public float timeShown = 0;
        public float lastShowTime = 0;

        public bool hasClicked = false;
        public bool nextIsLoaded = false;
        public bool isNotNative = false;

        /// <summary>
        /// Lets release return the banner to its provider only once per retain.
        /// </summary>
        public bool released = false;

        /// <summary>
        /// The base method only starts the impression timer. An override that does not call it
        /// leaves finishImpression measuring from an older show.
        /// </summary>
        public virtual void showInPlace(ChildPrefab banner_prefab) {
            lastShowTime = Time.realtimeSinceStartup;
        }

        /// <summary>
        /// Ends the timing before handing the banner back, so the provider sees the updated
        /// timeShown when deciding whether to load another.
        /// </summary>
        public virtual void removeFromPlace() {
            finishImpression();
            release();
        }

        public void finishImpression() {
            float show_time = Time.realtimeSinceStartup - lastShowTime;
            timeShown += show_time;
        }


        public virtual void retain() {
            released = false;
        }

        public virtual void release() {
            if (!released) {
                released = true;
                provider.returnBanner(this);
            }
        }

        public virtual void hideNotNative() {
        }

        /// <summary>
        /// A clicked banner is not shown again; its provider destroys it on return.
        /// </summary>
        public virtual bool canShowMore() {
            return !hasClicked;
        }

        public virtual void destroy() {
            provider = null;
        }

        public virtual bool isTimeToLoadNext() {
            return false;
        }
    }

    public class Provider {
        public ProviderId id;
        /// <summary>
        /// Holds banners ready to show: getBanner takes from the front and returnBanner puts
        /// reusable ones at the back, so they rotate.
        /// </summary>
        private readonly Queue<Banner> banners = new Queue<Banner>();
        public float timeToLoadNext = 60f; //sec

        public virtual void start() {
            loadNewBanner();
        }

        public void registerBanner(Banner banner) {
            banner.provider = this;
            banners.Enqueue(banner);
        }

        /// <summary>
        /// Requests a new banner at most once per banner, when its accumulated show time passes
        /// timeToLoadNext or its subclass says so; a timeToLoadNext of 0 or less turns this off. A
        /// banner shown for 40 and then 30 seconds reaches 70 on its second return and triggers
        /// loadNewBanner with the default of 60.
        /// </summary>
        public void returnBanner(Banner banner) {
            if (!banner.canShowMore()) {
                banner.destroy();
            } else {
                banners.Enqueue(banner);

                if (timeToLoadNext > 0 && !banner.nextIsLoaded) {
                    if (banner.timeShown > timeToLoadNext || banner.isTimeToLoadNext()) {
                        banner.nextIsLoaded = true;
                        loadNewBanner();
                    }
                }
            }
        }

        /// <summary>
        /// retain clears released so the banner can be returned again after this show.
        /// </summary>
        public Banner getBanner() {
            if (hasFill()) {
                Banner banner = banners.Dequeue();
                banner.retain();
                return banner;
            } else {
                return null;
            }
        }

        public bool hasFill() {
            // Logs on every call, including each check made through BannerAds.hasFill.
            Debug.Log("HasFill=" + id + " " + banners.Count);
            return banners.Count > 0;
        }

        public virtual void loadNewBanner() {
        }
    }

    /*
     * Singleton class.
     * */
    //==========================================================================
    // Fields
    //==========================================================================
    private static BannerAds instance = null;
    /// <summary>
    /// One provider per id; addProvider with an existing id replaces it.
    /// </summary>
    private readonly Dictionary<ProviderId, Provider> _provider = new Dictionary<ProviderId, Provider>();
    /// <summary>
    /// Only start and BannerPlace consult this flag; getBanner and hasFill answer regardless.
    /// </summary>
    private bool _is_ads_enable = true;

    private BannerAds() {
    }

    //==========================================================================
    // Custom setters & getters
    //==========================================================================
	public static BannerAds Instance {
        get {
            // Created on first access.
            if (instance == null) {
                instance = new BannerAds();
            }
            return instance;
        }
    }

    public bool isEnabled {
        get {
            return _is_ads_enable;
        }
    }

    //==========================================================================
    // Public methods
    //==========================================================================
    public void disableAds() {
        _is_ads_enable = false;
    }

    public void addProvider(ProviderId id, Provider provider) {
        provider.id = id;
        _provider[id] = provider;
    }

    /// <summary>
    /// Starts every registered provider, which loads its first banner. Providers added afterwards
    /// are not started by this call.
    /// </summary>
    public void start() {
        if (isEnabled) {
            foreach(KeyValuePair<ProviderId, Provider> kvp in _provider) {
                kvp.Value.start();
            }
        }
    }

    /// <summary>
    /// An unregistered id reports no fill instead of throwing.
    /// </summary>
    public bool hasFill(ProviderId provider_id) {
        if (!_provider.ContainsKey(provider_id)) {
            return false;
        }

        return _provider[provider_id].hasFill();
    }

    public Banner getBanner(ProviderId provider_id) {
        if (!_provider.ContainsKey(provider_id)) {
            return null;
        }

        return _provider[provider_id].getBanner();
    }
}
/* files: iso_main/Assets/Source/Sources/Prefabs/Events/BannerPlace.cs */

public class BannerPlace : MonoBehaviour {
    [System.Serializable]
    public class AdProvider {
        public BannerAds.ProviderId provider;
        public GameObject prefab;
    }
    /// <summary>
    /// Tried in list order; the first provider with a queued banner is shown.
    /// </summary>
    public List<AdProvider> providersOrder;
    public UIWidget bannerParent;

    BannerAds.Banner _banner;
    private bool _is_shown;

    void showBanner(BannerAds.Banner banner, AdProvider provider) {
        _banner = banner;
        _banner.showInPlace(new ChildPrefab(bannerParent, provider.prefab));
    }

    /// <summary>
    /// Returns false when ads are disabled or no listed provider has a banner. On success, the
    /// banner is shown inside bannerParent with that provider's prefab and isShown becomes true.
    /// </summary>
    public bool tryToShowAds() {
        if (BannerAds.Instance.isEnabled) {
            foreach (AdProvider provider in providersOrder) {
                BannerAds.Banner banner = BannerAds.Instance.getBanner(provider.provider);
                if (banner != null) {
                    showBanner(banner, provider);
                    _is_shown = true;
                    return true;
                }
            }
        }

        return false;
    }

    public bool isShown {
        get {
            return _is_shown;
        }
    }

    /// <summary>
    /// Reports native when no banner is held.
    /// </summary>
    public bool isNative {
        get {
            if (_banner != null) {
                return !_banner.isNotNative;
            } else {
                return true;
            }
        }
    }

    public void hideNotNative() {
        if (_banner != null) {
            _banner.hideNotNative();
        }
    }

    /// <summary>
    /// Only hides a non-native banner; the banner stays held and is returned on destroy.
    /// </summary>
    void OnDisable() {
        hideNotNative();
    }

    /// <summary>
    /// Returns the held banner to its provider, which also ends its impression timing.
    /// </summary>
    void OnDestroy() {
        if (_banner != null) {
            _banner.removeFromPlace();
        }
    }
}
/* iso_main/Assets/Source/Components/Ads/RewardedAds.cs */


/*
 * Singleton class.
 * */
public class RewardedAds 
{
	//==========================================================================
	// Fields
	//==========================================================================
    public static RewardedAds Instance
    {
        get
        {
            // Created on first access.
            if (singletonInstance == null)
            {
                singletonInstance = new RewardedAds();
            }
            return singletonInstance;
        }
    }
    private static RewardedAds singletonInstance = null;

    //==========================================================================
    // Public methods
    //==========================================================================
    public bool canShow()
    {
        // Only one video at a time: a callback still waiting blocks new shows even if the SDK has
        // an ad ready.
        return (fnLastCallback == null) && isAdAvailable();
    }

    /// <summary>
    /// The callback gets false at once when a show can't start; otherwise it waits for an SDK
    /// event.
    /// </summary>
    public void showVideo(CallbackSuccess callback)
    {
        if (canShow())
        {
            fnLastCallback = callback;
            providerShow();
        }
        else
        {
            callback(false);
        }
    }


    //==========================================================================
    // Private methods
    //==========================================================================
    private static CallbackSuccess fnLastCallback = null;
    /// <summary>
    /// Clears the stored callback before calling it, so each callback runs once and can itself
    /// start another video.
    /// </summary>
    private static void lastCallback(bool success)
    {
        if (fnLastCallback != null)
        {
            CallbackSuccess fn = fnLastCallback;
            fnLastCallback = null;
            fn(success);
        }
    }

	////--------------------------------------------------------------------------
    // IRON SOURCE
    //--------------------------------------------------------------------------
    private static bool isAdAvailable()
    {
        if (IronSource.Agent.isRewardedVideoAvailable())
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Rechecks availability; if the ad went away since canShow, the stored callback completes with
    /// false.
    /// </summary>
    private static void providerShow()
    {
        if (isAdAvailable())
        {
            IronSource.Agent.showRewardedVideo();
        }
        else
        {
            lastCallback(false);
        }
    }

    /// <summary>
    /// Failure on close is deferred one frame so a rewarded event that arrives right after the
    /// close can deliver true first. In that case the deferred lastCallback finds no callback and
    /// does nothing.
    /// </summary>
    private static void rewardedVideoAdClosedEvent()
    {
        Debug.Log("[IronSource] rewardedVideoAdClosedEvent");
        EachSecond.onNextFrame(() =>
        {
            Debug.Log("[IronSource] rewardedVideoAdClosedEvent notify failed video");
            lastCallback(false);
        });
    }

    private static void rewardedVideoAdRewardedEvent(IronSourcePlacement placement)
    {
        Debug.Log("[IronSource] rewardedVideoAdRewardedEvent");
        lastCallback(true);
    }

    private static void rewardedVideoAdShowFailedEvent(IronSourceError error)
    {
        Debug.LogWarning("[IronSource] rewardedVideoAdShowFailedEvent " + error.getDescription());
        lastCallback(false);
    }

    public void init(string networkId)
    {
        performInit(networkId);
    }

    /// <summary>
    /// Adds IronSourceEvents to a new GameObject and attaches the three rewarded-video handlers
    /// before initializing the SDK, then forwards application pause and resume to it.
    /// </summary>
    private static void performInit(string networkId)
    {
        // Instantiate the events listeners.
        GameObject ironSrc = new GameObject();
        ironSrc.AddComponent<IronSourceEvents>();

        // Attach callbacks.
        IronSourceEvents.onRewardedVideoAdClosedEvent += rewardedVideoAdClosedEvent;
        IronSourceEvents.onRewardedVideoAdRewardedEvent += rewardedVideoAdRewardedEvent;
        IronSourceEvents.onRewardedVideoAdShowFailedEvent += rewardedVideoAdShowFailedEvent;

        // Initialize the SDK for rewarded video.
        IronSource.Agent.init(networkId, IronSourceAdUnits.REWARDED_VIDEO);

        // Subscribe for application pause and resume events.
        EachSecond.Instance.signalOnPause.AddListener(() => IronSource.Agent.onApplicationPause(true));
		EachSecond.Instance.signalOnResume.AddListener(() => IronSource.Agent.onApplicationPause(false));
    }

    private static void showDebugInfo()
    {
        // Turns on adapter debug logging in the SDK.
        IronSource.Agent.setAdaptersDebug(true);
    }

    private static void showTestSuite()
    {
        // Asks the SDK to validate its integration.
        IronSource.Agent.validateIntegration();
    }
}
/* iso_main/Assets/Source/Api/Statistics/AccumulatedAnalyticsInfo.cs */
/* Умеет хранить все данные с uaLt аналитики, чтобы потом выдать их одним куском в GameEnded аналитику */
public class AccumulatedAnalyticsInfo : JSONSupport
{
	//==========================================================================
	// Constructors
	//==========================================================================
    public AccumulatedAnalyticsInfo(int newLevelId)		{
		setLevelId(newLevelId);
	}

    public AccumulatedAnalyticsInfo() {}
	

	//==========================================================================
	// Public methods
	//==========================================================================
    public void setLevelId(int newLevelId)
    {
        // Counters belong to one level, and moving to another level discards them. levelId starts
        // at -1, so the first logged level always resets.
        if (levelId != newLevelId)
        {
            levelId = newLevelId;
            clear();
        }
    }
    
	public void logLevelLose(int level)
	{
        setLevelId(level);
		loses++;
	}

	public void logLevelBoosterUsage(int level)
	{
        setLevelId(level);
		levelBoosters++;
	}

	public void logStartingBoosterUsage(int level, int quantity)
	{
		setLevelId(level);
		startingBoosters += quantity;
	}

	public void logCoinsUsage(int level, int usedCoins)
	{
        setLevelId(level);
		coins += usedCoins;
	}

	public void logMoneyTransaction(int level)
	{
        setLevelId(level);
		transactions++;
	}

	/// <summary>
	/// Unlike the log methods, this does not switch levels; it returns 0 for any level other than
	/// the tracked one.
	/// </summary>
	public int getLoses(int level)
	{
		if (levelId == level) {
			return loses;
		} else {
			return 0;
		}
	}

    /// <summary>
    /// Switches to the requested level first, so asking for an untracked level returns all zeros
    /// and discards the current counts. Each conversion is 1 when its count is positive, and
    /// levelConversion is 1 if any of them is. For 2 level boosters and no starting boosters, coins
    /// or transactions, boosterConversion and levelConversion are 1 and the others 0.
    /// </summary>
    public StatisticsParameters getLevelStatistics(int level)
	{
		setLevelId(level);
		StatisticsParameters properties = new StatisticsParameters();
		properties.setInt("loses", loses);
		properties.setInt("levelBoosters", levelBoosters);
		properties.setInt("startingBoosters", startingBoosters);
		int boosterConversion = (startingBoosters <= 0 && levelBoosters <= 0) ? 0 : 1;
		properties.setInt("boosterConversion", boosterConversion);
		
		properties.setInt("coinsSpent", coins);
		// Coins spent are also attached as the accumulated value.
		properties.accumulatedValue = StatisticsParameters.Value.createInt(coins);
		int coinConversion = (coins <= 0) ? 0 : 1;
		properties.setInt("coinsConversion", coinConversion);

		int realMoneyConversion = (transactions <= 0) ? 0 : 1;
		properties.setInt("realConversions", realMoneyConversion);
		
		int levelConversion = (boosterConversion <= 0 && coinConversion <= 0 && realMoneyConversion <= 0) ? 0 : 1;
		properties.setInt("levelConversion", levelConversion);

        // Reports the current life count, or 100 while lives are unlimited.
        if (!LifeManager.Instance.isUnlimitedLives())
        {
            properties.setInt( "lives", LifeManager.Instance.lifeQuantity );
        }
        else
        {
            properties.setInt( "lives", 100 );
        }
		
		return properties;
	}

	//==========================================================================
	// Private methods
	//==========================================================================
    private int levelId = -1;
    private int loses;
    private int levelBoosters;
    private int startingBoosters;
	private int coins;
    private int transactions;

    private void clear()
    {
        loses = 0;
        levelBoosters = 0;
        startingBoosters = 0;
        coins = 0;
        transactions = 0;
    }


    public override void fromJSON(JSONObject obj)
    {
        // Restores the level from the "level" key without clearing, so the counts stay tied to the
        // stored level.
        levelId = obj.getInt("level");
        loses = obj.getInt("loses");
        levelBoosters = obj.getInt("levelBoosters");
        startingBoosters = obj.getInt("startingBoosters");
        coins = obj.getInt("coins");
        transactions = obj.getInt("transactions");
    }

    public override JSONObject toJSON()
    {
        JSONObject result = new JSONObject();
        result.set("level", levelId);
        result.set("loses", loses);
        result.set("levelBoosters", levelBoosters);
        result.set("startingBoosters", startingBoosters);
        result.set("coins", coins);
        result.set("transactions", transactions);
        return result;
    }
}
