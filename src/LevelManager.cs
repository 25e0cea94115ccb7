using System.Collections.Generic;
using Sources.Economics.PiggyEvent;
using UnityEngine;

/// <summary>
/// The levels: the collections read from the resources ("collections" lists the collection files,
/// each read into a Collection), where the player is (Player.level holds the score of each level
/// passed, level n at index n - 1, so the next level is their count plus 1), scores, and opening
/// the map of a collection. A level passed for the first time goes to the server as a
/// LevelPassedAction (its score is also paid in coins); a better score on a replay is kept on the
/// device in KeyValue until a progress reset.
/// </summary>
public class LevelManager
{
	public const string Collections_File = "collections";
	private const string Best_Score_Prefix = "level.best.";
	private const string Flags_Folder = "flags/";

	private List<Collection> _collections;
	private readonly Dictionary<int, int> _last_high_scores = new Dictionary<int, int>();

	public List<Collection> collections
	{
		get
		{
			if (_collections == null)
				loadCollections();
			return _collections;
		}
	}

	public int playerNextLevel
	{
		get
		{
			List<int> levels = Api.Instance.currentPlayer.level;
			return (levels != null ? levels.Count : 0) + 1;
		}
	}

	/// <summary>
	/// The collection of the player's next level; the last collection when every level is passed.
	/// </summary>
	public Collection activeCollection
	{
		get
		{
			Collection collection = getCollectionByLevel(playerNextLevel);
			if (collection == null && collections.Count > 0)
				collection = collections[collections.Count - 1];
			return collection;
		}
	}

	/// <summary>
	/// Reads the collections now (otherwise they are read on first use) and loads the pictures of
	/// the active one.
	/// </summary>
	public LoadingTask getLoadingTask()
	{
		loadCollections();
		Collection active = activeCollection;
		if (active == null)
			return LoadingTaskSimple.create(delegate (CallbackVoid done) { done(); });
		return loadLevelResources(active);
	}

	public Collection getCollectionById(int collectionId)
	{
		return collections.Find(c => c.id == collectionId);
	}

	public Collection getCollectionByLevel(int levelId)
	{
		return collections.Find(c => c.hasLevel(levelId));
	}

	/// <summary>
	/// The level, built from its collection; null when no collection holds it.
	/// </summary>
	public LevelInfo getLevelById(int levelId)
	{
		Collection collection = getCollectionByLevel(levelId);
		if (collection == null)
			return null;
		return new LevelInfo(collection, levelId);
	}

	/// <summary>
	/// The id of the collection holding the level; 0 when the level is not made yet.
	/// </summary>
	public int getLevelCollectionId(int levelId)
	{
		Collection collection = getCollectionByLevel(levelId);
		return collection != null ? collection.id : 0;
	}

	/// <summary>
	/// The level the play button opens: the next one, or the last level made when all are passed.
	/// </summary>
	public int getLastLevelId()
	{
		int last = getMaxLevelId();
		int next = playerNextLevel;
		return last > 0 && next > last ? last : next;
	}

	public int getMaxLevelId()
	{
		int max = 0;
		foreach (Collection collection in collections)
			max = Mathf.Max(max, collection.lastLevel);
		return max;
	}

	/// <summary>
	/// Every level made is passed.
	/// </summary>
	public bool isNoMoreLevel()
	{
		return playerNextLevel > getMaxLevelId();
	}

	public bool isHardLevel(int levelId)
	{
		Collection collection = getCollectionByLevel(levelId);
		return collection != null && collection.hardLevels.Contains(levelId);
	}

	public bool isCollectionOpened(int collectionId)
	{
		Collection collection = getCollectionById(collectionId);
		return collection != null && collection.levelsCount > 0 && collection.firstLevel <= playerNextLevel;
	}

	public Sprite getCollectionFlag(int collectionId)
	{
		Collection collection = getCollectionById(collectionId);
		if (collection == null || string.IsNullOrEmpty(collection.flag))
			return null;
		return Resources.Load<Sprite>(Flags_Folder + collection.flag);
	}

	/// <summary>
	/// Scores are shown with their thousands grouped: 12500 gives "12,500".
	/// </summary>
	public static string formatScore(int score)
	{
		return NumbersFormat.formatLongNumber(score);
	}

	/// <summary>
	/// A level won. The first pass of the next level moves the player on (and pays the score in
	/// coins, and the piggy coins into the piggy bank); any pass keeps the best score.
	/// </summary>
	public void setLevelScore(int levelId, int score, int piggyCoins)
	{
		if (score > getPlayerScore(Api.Instance.currentPlayer, levelId))
			KeyValue.writeInt(bestScoreKey(levelId), score);

		if (levelId != playerNextLevel)
			return;

		ScoreData data = new ScoreData();
		data.level = levelId - 1;
		data.score = score;
		data.piggyCoins = piggyCoins;
		ApiPendingActions.Instance.addAction(new LevelPassedAction(data));
		PiggyEventManager.Instance.onPiggyCoinsAdded(piggyCoins);
		Statistics2.logLevelUp(playerNextLevel);

		GrowUpEventManager.Instance.onLevelPassed();
	}

	/// <summary>
	/// A player's score on the level; for the signed-in player, the best kept on the device counts
	/// too. 0 when the level is not passed.
	/// </summary>
	public int getPlayerScore(PlayerShort player, int levelId)
	{
		int score = 0;
		int index = levelId - 1;
		if (player != null && player.level != null && index >= 0 && index < player.level.Count)
			score = player.level[index];
		if (player != null && player.isMe)
			score = Mathf.Max(score, KeyValue.readInt(bestScoreKey(levelId)));
		return score;
	}

	/// <summary>
	/// The progress was reset on the server: the best scores kept on the device go with it.
	/// </summary>
	public void clearBestScores()
	{
		for (int levelId = 1; levelId <= getMaxLevelId(); levelId++)
			KeyValue.deleteKey(bestScoreKey(levelId));
	}

	/// <summary>
	/// Notes the player's score on the level before it is played again, so that the new score can be
	/// compared with it.
	/// </summary>
	public void commitLastHighScore(int levelId)
	{
		int score = getPlayerScore(Api.Instance.currentPlayer, levelId);
		if (score > 0)
			_last_high_scores[levelId] = score;
		else
			_last_high_scores.Remove(levelId);
	}

	public bool hasLastHighScore(int levelId)
	{
		return _last_high_scores.ContainsKey(levelId);
	}

	public int getLastHighScore(int levelId)
	{
		int score;
		return _last_high_scores.TryGetValue(levelId, out score) ? score : 0;
	}

	/// <summary>
	/// The player and the friends who passed the level, best score first.
	/// </summary>
	public List<FriendScore> getFriendsScoreListByLevelId(int levelId)
	{
		List<FriendScore> result = new List<FriendScore>();
		Player me = Api.Instance.currentPlayer;
		int my_score = getPlayerScore(me, levelId);
		if (my_score > 0)
			result.Add(new FriendScore { player = me, score = my_score, is_me = true });
		foreach (PlayerShort friend in FriendsManager.Instance.friends)
		{
			int score = getPlayerScore(friend, levelId);
			if (score > 0)
				result.Add(new FriendScore { player = friend, score = score, is_me = false });
		}
		result.Sort((a, b) => b.score.CompareTo(a.score));
		return result;
	}

	/// <summary>
	/// The friends in each collection (by the collection of their next level), indexed by
	/// collection id.
	/// </summary>
	public List<PlayerShort>[] getFriendsOnCollection()
	{
		int max_id = 0;
		foreach (Collection collection in collections)
			max_id = Mathf.Max(max_id, collection.id);
		List<PlayerShort>[] result = new List<PlayerShort>[max_id + 1];
		for (int i = 0; i < result.Length; i++)
			result[i] = new List<PlayerShort>();

		foreach (PlayerShort friend in FriendsManager.Instance.friends)
		{
			int next = (friend.level != null ? friend.level.Count : 0) + 1;
			Collection collection = getCollectionByLevel(next);
			if (collection == null && next > getMaxLevelId() && collections.Count > 0)
				collection = collections[collections.Count - 1];
			if (collection != null)
				result[collection.id].Add(friend);
		}
		return result;
	}

	/// <summary>
	/// One row per collection for the road of the map: its levels and how many of them are passed.
	/// </summary>
	public List<RoadInfo> getRoadInfo()
	{
		List<RoadInfo> result = new List<RoadInfo>();
		int next = playerNextLevel;
		foreach (Collection collection in collections)
		{
			int passed = 0;
			foreach (int level in collection.getLevelIds())
			{
				if (level < next)
					passed++;
			}
			result.Add(new RoadInfo {
				collection_id = collection.id,
				city = collection.city,
				country = collection.country,
				cur_stars = passed,
				max_stars = collection.levelsCount,
				first_level = collection.firstLevel,
				last_level = collection.lastLevel
			});
		}
		return result;
	}

	public void openActiveCollection(ChooseLevelScene.Params args = null)
	{
		openCollection(activeCollection, args);
	}

	public void openCollectionById(int collectionId, ChooseLevelScene.Params args = null)
	{
		openCollection(getCollectionById(collectionId) ?? activeCollection, args);
	}

	/// <summary>
	/// Loads the pictures of the collection whose level is about to be played.
	/// </summary>
	public LoadingTask loadLevelResources(Collection collection)
	{
		return collection.levelResources.getLoadTask();
	}

	/// <summary>
	/// Unloads the pictures of the other collections, which the level does not need.
	/// </summary>
	public LoadingTask unloadParallaxResources(Collection keep)
	{
		return LoadingTaskSimple.create(delegate (CallbackVoid done)
		{
			foreach (Collection collection in collections)
			{
				if (collection != keep)
					collection.levelResources.unload();
			}
			done();
		});
	}

	private void openCollection(Collection collection, ChooseLevelScene.Params args)
	{
		if (args == null)
			args = new ChooseLevelScene.Params();
		args.collection = collection;
		LoadingScene.executeLoadingTaskInteractive(ChooseLevelScene.getLoadingTask(args));
	}

	private void loadCollections()
	{
		_collections = new List<Collection>();
		TextAsset index = Resources.Load<TextAsset>(Collections_File);
		if (index == null)
		{
			Debug.LogError("[LevelManager] No level collections in the resources");
			return;
		}

		JSONArray files = new JSONObject(index.text).getArray("collections");
		for (int i = 0; files != null && i < files.Count; i++)
		{
			TextAsset file = Resources.Load<TextAsset>(files.getString(i));
			if (file == null)
			{
				Debug.LogError("[LevelManager] Missing level collection " + files.getString(i));
				continue;
			}
			_collections.Add(JSONObject.read<Collection>(new JSONObject(file.text)));
		}
		_collections.Sort((a, b) => a.firstLevel.CompareTo(b.firstLevel));
	}

	private static string bestScoreKey(int levelId)
	{
		return Best_Score_Prefix + Api.Instance.currentPlayer.playerId + "." + levelId;
	}

	#region Singleton

	private static LevelManager _instance;

	public static LevelManager Instance
	{
		get
		{
			if (_instance == null)
				_instance = new LevelManager();
			return _instance;
		}
	}

	#endregion
}
