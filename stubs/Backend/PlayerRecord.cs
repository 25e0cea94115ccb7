// Stand-in for the game server's player store: one player's saved state, written in the form the game reads (Player.fromJSON), and the effect of each pending action on it.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.Json.Nodes;

namespace Backend
{
	public class PlayerRecord
	{
		public class Task
		{
			public int taskId;
			public int serverId;
			public long endTime;
			public int coinsPrize;
		}

		public class Payment
		{
			public string paymentId;
			public string productId;
			public string playerId;
			public double price;
			public bool paid;
			public bool delivered;
		}

		public string playerId;
		public string authToken;
		public string country;
		public string language;
		public string name = "";
		public string nick = "";
		public int coins;
		public List<int> level = new List<int>();
		public int launch;
		public List<int> boosters = new List<int>();
		public List<Payment> pendingPayments = new List<Payment>();
		public List<int> paymentHistory = new List<int>();
		public long ulivesStart, ulives, ulivesRemain, ulivesRemainTimestamp;
		public long created, previousLaunch, lastAuth;
		public int dailybonusDay, finishedDay;
		public bool allowRewardedVideo = true, isDailyBonus;
		public long lastPayment;
		public int growUpEventLevel, growUpEventGiftLevel;
		public long growUpEventStart;
		public List<Task> tasks = new List<Task>();
		public List<string> referral = new List<string>();
		public long piggyStart;
		public int piggyCoins, piggyPass;
		public bool piggyFinished;
		public readonly List<JsonObject> plannedPushes = new List<JsonObject>();
		public int deliveredActions;

		/// <summary>
		/// Back to a new player's state; the id, tokens, launches and creation time stay.
		/// </summary>
		public void resetProgress()
		{
			coins = 0;
			level.Clear();
			boosters.Clear();
			ulivesStart = ulives = ulivesRemain = ulivesRemainTimestamp = 0;
			dailybonusDay = finishedDay = 0;
			isDailyBonus = false;
			allowRewardedVideo = true;
			growUpEventLevel = growUpEventGiftLevel = 0;
			growUpEventStart = 0;
			tasks.Clear();
			piggyStart = 0;
			piggyCoins = piggyPass = 0;
			piggyFinished = false;
			nick = "";
		}

		public JsonObject toJson()
		{
			JsonArray task_arr = new JsonArray();
			foreach (Task t in tasks)
			{
				JsonArray a = new JsonArray(t.taskId, t.serverId);
				if (t.endTime != 0 || t.coinsPrize != 0) a.Add(t.endTime);
				if (t.coinsPrize != 0) a.Add(t.coinsPrize);
				task_arr.Add(a);
			}
			JsonArray pending = new JsonArray();
			foreach (Payment p in pendingPayments)
				pending.Add(new JsonObject { ["paymentId"] = p.paymentId, ["productId"] = p.productId });

			return new JsonObject
			{
				["playerId"] = playerId,
				["name"] = name,
				["photo"] = null,
				["coins"] = coins,
				["country"] = country,
				["level"] = ints(level),
				["nick"] = nick,
				["launch"] = launch,
				["booster"] = ints(boosters),
				["pendingPayments"] = pending,
				["paymentHistory"] = ints(paymentHistory),
				["ulives_st"] = ulivesStart,
				["ulives"] = ulives,
				["ulivesRemain"] = ulivesRemain,
				["ulivesRemainTimestamp"] = ulivesRemainTimestamp,
				["created"] = created,
				["prev_launch"] = previousLaunch,
				["dailybonusDay"] = dailybonusDay,
				["day"] = finishedDay,
				["allowRewardedVideo"] = allowRewardedVideo,
				["isDailyBonus"] = isDailyBonus,
				["lastPayment"] = lastPayment,
				["growUpEventLevel"] = growUpEventLevel,
				["growUpEventStart"] = growUpEventStart,
				["growUpEventGiftLevel"] = growUpEventGiftLevel,
				["tasks"] = task_arr,
				["referral"] = new JsonArray(referral.ConvertAll(r => (JsonNode)r).ToArray()),
				["piggyStart"] = piggyStart,
				["piggyCoins"] = piggyCoins,
				["piggyFinished"] = piggyFinished,
				["piggyPass"] = piggyPass,
			};
		}

		static JsonArray ints(List<int> list)
		{
			return new JsonArray(list.ConvertAll(i => (JsonNode)i).ToArray());
		}

		// ---- pending actions (numbers as in the game's PendingAction.Type) ----

		/// <summary>
		/// Applies one queued action as {"type": n, "data": {...}}; returns false for a type this
		/// server does not know (the action is still taken as delivered).
		/// </summary>
		public bool applyAction(JsonObject action, long now)
		{
			int type = (int)Json.num(action, "type");
			JsonObject d = action["data"] as JsonObject ?? new JsonObject();
			deliveredActions++;
			switch (type)
			{
				case 1: // LevelPassed
				{
					int l = (int)Json.num(d, "level");
					if (l < 0) return true;
					while (l >= level.Count) level.Add(0);
					if (level[l] == 0)
					{
						level[l] = (int)Json.num(d, "score");
						coins += level[l];
						piggyCoins += (int)Json.num(d, "piggyCoins");
					}
					return true;
				}
				case 2: // ApproveTask
					approveTask((int)Json.num(d, "taskId"), (int)Json.num(d, "serverId"), Json.num(d, "timer"));
					return true;
				case 3: // UseCoins
					subtractCoins((int)Json.num(d, "coins"));
					return true;
				case 4: // BuyInnerProduct: the product's price in coins, then what it gives
					subtractCoins((int)Json.num(d, "coins"));
					foreach (KeyValuePair<int, int> b in boosterPairs(d["boosters"] as JsonArray))
						addBooster(b.Key, b.Value);
					long lives = Json.num(d, "livesDuration");
					if (lives > 0) addUnlimitedLives(Json.num(d, "transactionTime"), lives, now);
					return true;
				case 5: // UseBooster
					if (d["booster"] is JsonArray used)
					{
						foreach (JsonNode id in used)
						{
							int sid = (int)Json.num(id);
							while (boosters.Count <= sid) boosters.Add(0);
							boosters[sid] = Math.Max(0, boosters[sid] - 1);
						}
					}
					return true;
				case 6: // DailyBonusReward
					addGift(d["gift"] as JsonObject, Json.num(d, "transactionTime"), now);
					isDailyBonus = false;
					return true;
				case 7: // UnlimitedLivesGift
					addGift(d["gift"] as JsonObject, Json.num(d, "transactionTime"), now);
					return true;
				case 8: // ChangeNickname
					nick = Json.str(d, "nick") ?? "";
					return true;
				case 9: // FinishDay
					addGift(d["gift"] as JsonObject, now, now);
					finishedDay = (int)Json.num(d, "day");
					return true;
				case 10: // PrizeForTask
				{
					int task_id = (int)Json.num(d, "taskId");
					int prize = (int)Json.num(d, "coins");
					Task t = tasks.Find(x => x.taskId == task_id);
					if (t == null) tasks.Add(new Task { taskId = task_id, serverId = 10, coinsPrize = prize });
					else t.coinsPrize = prize;
					coins += prize;
					return true;
				}
				case 14: // RewardedVideo
					if (allowRewardedVideo)
					{
						addGift(d["gift"] as JsonObject, now, now);
						allowRewardedVideo = false;
					}
					return true;
				case 15: // GrowUpEventGift
					addGift(d["gift"] as JsonObject, Json.num(d, "transactionTime"), now);
					growUpEventGiftLevel = growUpEventLevel + (int)Json.num(d, "giftLevel");
					return true;
				case 16: // GrowUpEventStart
					growUpEventLevel = (int)Json.num(d, "growUpEventLevel");
					growUpEventStart = Json.num(d, "growUpEventTime");
					growUpEventGiftLevel = 0;
					return true;
				case 17: // PiggyStartEvent
					piggyStart = Json.num(d, "piggyStart");
					piggyCoins = 0;
					piggyFinished = false;
					return true;
				case 18: // PiggyFinishEvent: a bought (broken) bank pays its coins
					if (piggyFinished || piggyStart != Json.num(d, "piggyStart")) return true;
					if (Json.num(d, "broken") != 0)
					{
						coins += piggyCoins;
						piggyPass++;
					}
					piggyCoins = 0;
					piggyFinished = true;
					return true;
				default:
					return false;
			}
		}

		public void approveTask(int task_id, int server_id, long timer)
		{
			Task t = tasks.Find(x => x.taskId == task_id);
			if (t == null) tasks.Add(new Task { taskId = task_id, serverId = server_id, endTime = timer });
			else { t.serverId = server_id; t.endTime = timer; }
		}

		void subtractCoins(int value)
		{
			coins = Math.Max(0, coins - value);
		}

		/// <summary>
		/// Boosters are counted by the game's booster number, which this server takes as the
		/// booster's slot in the player's list.
		/// </summary>
		void addBooster(int server_id, int quantity)
		{
			while (boosters.Count <= server_id) boosters.Add(0);
			boosters[server_id] += quantity;
		}

		/// <summary>
		/// A gift as the game writes it: {"coins", "boosters": [[booster, count]...], "livesDuration"}.
		/// </summary>
		public void addGift(JsonObject gift, long time, long now)
		{
			if (gift == null) return;
			int c = (int)Json.num(gift, "coins");
			if (c > 0) coins += c;
			foreach (KeyValuePair<int, int> b in boosterPairs(gift["boosters"] as JsonArray))
				addBooster(b.Key, b.Value);
			long lives = Json.num(gift, "livesDuration");
			if (lives > 0) addUnlimitedLives(time, lives, now);
		}

		static List<KeyValuePair<int, int>> boosterPairs(JsonArray arr)
		{
			List<KeyValuePair<int, int>> res = new List<KeyValuePair<int, int>>();
			if (arr == null) return res;
			foreach (JsonNode item in arr)
			{
				if (item is JsonArray pair && pair.Count >= 2)
					res.Add(new KeyValuePair<int, int>((int)Json.num(pair[0]), (int)Json.num(pair[1])));
			}
			return res;
		}

		/// <summary>
		/// A window that has already ended changes nothing; one starting after the current window
		/// opens a new one; an overlapping one extends the current window.
		/// </summary>
		void addUnlimitedLives(long start, long duration, long now)
		{
			if (start + duration <= now) return;
			if (start > ulivesStart + ulives)
			{
				ulivesStart = start;
				ulivesRemain = 0;
				ulives = 0;
			}
			else
			{
				ulivesRemain -= start - ulivesRemainTimestamp;
			}
			ulivesRemain += duration;
			ulives += duration;
			ulivesRemainTimestamp = start;
		}
	}

	/// <summary>
	/// Reading numbers and strings out of the request JSON, whatever number form the game wrote.
	/// </summary>
	static class Json
	{
		public static long num(JsonNode node)
		{
			if (node is JsonValue v)
			{
				if (v.TryGetValue(out long l)) return l;
				if (v.TryGetValue(out double d)) return (long)d;
				if (v.TryGetValue(out bool b)) return b ? 1 : 0;
				if (v.TryGetValue(out string s) && double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out d)) return (long)d;
			}
			return 0;
		}

		public static long num(JsonObject obj, string key)
		{
			return obj != null && obj.TryGetPropertyValue(key, out JsonNode n) ? num(n) : 0;
		}

		public static double real(JsonObject obj, string key)
		{
			if (obj != null && obj.TryGetPropertyValue(key, out JsonNode n) && n is JsonValue v)
			{
				if (v.TryGetValue(out double d)) return d;
				if (v.TryGetValue(out long l)) return l;
			}
			return 0;
		}

		public static string str(JsonObject obj, string key)
		{
			if (obj != null && obj.TryGetPropertyValue(key, out JsonNode n) && n is JsonValue v && v.TryGetValue(out string s))
				return s;
			return null;
		}
	}
}
