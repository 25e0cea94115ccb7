// Stand-in for the game server: answers the game's API (127.0.0.1:4545 /g/zoogame), push (4848 /g/zoogameDebug) and level analytics (9001 /g/zoo) calls in the envelope Api.cs reads, keeping its players in memory.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading;
using System.Threading.Tasks;

namespace Backend
{
	public class Server
	{
		public const int ApiPort = 4545;
		public const string ApiPath = "/g/zoogame";
		public const int PushPort = 4848;
		public const string PushPath = "/g/zoogameDebug";
		public const int LevelAnalyticsPort = 9001;
		public const string LevelAnalyticsPath = "/g/zoo";

		readonly HttpListener _listener = new HttpListener();
		readonly object _lock = new object();
		readonly Dictionary<string, PlayerRecord> _players = new Dictionary<string, PlayerRecord>();
		readonly Dictionary<string, string> _player_by_auth_token = new Dictionary<string, string>();
		readonly Dictionary<string, string> _player_by_session = new Dictionary<string, string>();
		readonly Dictionary<string, PlayerRecord.Payment> _payments = new Dictionary<string, PlayerRecord.Payment>();
		readonly Dictionary<string, string> _payment_by_transaction = new Dictionary<string, string>();
		readonly List<JsonObject> _level_events = new List<JsonObject>();
		readonly Random _random = new Random();
		long _next_payment_id = 1000000;
		int _next_player = 1;

		/// <summary>
		/// What each store product gives (the "benefit" of the "payments" entries of the game's price
		/// list, prices.json in Resources next to the program), credited when its payment is accepted.
		/// </summary>
		readonly Dictionary<string, JsonObject> _benefits = loadBenefits();

		public readonly List<string> prefixes = new List<string>();

		/// <summary>
		/// Every request's path (without the service prefix), in the order received.
		/// </summary>
		public readonly List<string> requests = new List<string>();

		public static Server start()
		{
			Server server = new Server();
			foreach (string host in new[] { "127.0.0.1", "localhost" })
			{
				server.addPrefix("http://" + host + ":" + ApiPort + ApiPath + "/");
				server.addPrefix("http://" + host + ":" + PushPort + PushPath + "/");
				server.addPrefix("http://" + host + ":" + LevelAnalyticsPort + LevelAnalyticsPath + "/");
			}
			server._listener.Start();
			Task.Run(server.serve);
			return server;
		}

		void addPrefix(string prefix)
		{
			prefixes.Add(prefix);
			_listener.Prefixes.Add(prefix);
		}

		public void stop()
		{
			if (_listener.IsListening)
			{
				_listener.Stop();
				_listener.Close();
			}
		}

		static Dictionary<string, JsonObject> loadBenefits()
		{
			Dictionary<string, JsonObject> res = new Dictionary<string, JsonObject>();
			string path = Path.Combine(AppContext.BaseDirectory, "Resources", "prices.json");
			if (File.Exists(path) && JsonNode.Parse(File.ReadAllText(path))?["payments"] is JsonArray list)
			{
				foreach (JsonNode n in list)
				{
					if (n is JsonObject o && Json.str(o, "id") != null && o["benefit"] is JsonObject b)
						res[Json.str(o, "id")] = b;
				}
			}
			return res;
		}

		public static long now()
		{
			return DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
		}

		// ---- what tests may look at ----

		public PlayerRecord getPlayer(string playerId)
		{
			lock (_lock)
			{
				PlayerRecord p;
				return _players.TryGetValue(playerId ?? "", out p) ? p : null;
			}
		}

		public int playerCount
		{
			get { lock (_lock) return _players.Count; }
		}

		public int levelEventCount
		{
			get { lock (_lock) return _level_events.Count; }
		}

		// ---- HTTP ----

		async Task serve()
		{
			while (_listener.IsListening)
			{
				HttpListenerContext context;
				try
				{
					context = await _listener.GetContextAsync();
				}
				catch (Exception)
				{
					return; // stopped
				}
				try
				{
					handle(context);
				}
				catch (Exception e)
				{
					Console.Error.WriteLine("[Backend] " + e);
					try { context.Response.StatusCode = 500; context.Response.Close(); } catch (Exception) { }
				}
			}
		}

		void handle(HttpListenerContext context)
		{
			string body;
			using (StreamReader reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
				body = reader.ReadToEnd();
			JsonObject request = null;
			try { request = JsonNode.Parse(string.IsNullOrWhiteSpace(body) ? "{}" : body) as JsonObject; } catch (Exception) { }
			if (request == null) request = new JsonObject();

			int port = context.Request.Url.Port;
			string path = context.Request.Url.AbsolutePath;
			string service = port == PushPort ? PushPath : port == LevelAnalyticsPort ? LevelAnalyticsPath : ApiPath;
			if (path.StartsWith(service, StringComparison.Ordinal))
				path = path.Substring(service.Length);
			if (!path.EndsWith("/")) path += "/";

			JsonObject response;
			lock (_lock)
			{
				requests.Add(path);
				if (port == PushPort) response = push(path, request);
				else if (port == LevelAnalyticsPort) response = levelAnalytics(path, request);
				else response = api(path, request);
			}

			byte[] bytes = Encoding.UTF8.GetBytes(response.ToJsonString());
			context.Response.ContentType = "application/json";
			context.Response.ContentLength64 = bytes.Length;
			context.Response.OutputStream.Write(bytes, 0, bytes.Length);
			context.Response.Close();
		}

		static JsonObject ok(JsonNode data = null)
		{
			return new JsonObject { ["success"] = true, ["data"] = data ?? new JsonObject() };
		}

		static JsonObject fail()
		{
			return new JsonObject { ["success"] = false, ["data"] = new JsonObject() };
		}

		// ---- game API ----

		JsonObject api(string path, JsonObject request)
		{
			if (path == "/ping/")
			{
				JsonObject pong = ok();
				pong["ping"] = now();
				return pong;
			}
			if (path == "/auth/")
				return auth(request);

			// Every other call: {"token", "playerId", "data", "pa"?} from a signed-in session.
			PlayerRecord player = sessionPlayer(request);
			JsonArray actions = request["pa"] as JsonArray;
			if (player == null)
			{
				JsonObject refused = fail();
				if (actions != null) refused["pa"] = false;
				return refused;
			}

			long t = now();
			bool changed = false;
			if (actions != null)
			{
				foreach (JsonNode a in actions)
				{
					if (a is JsonObject action && !player.applyAction(action, t))
						Console.WriteLine("[Backend] unknown pending action type " + Json.num(action, "type"));
				}
				changed = true;
			}

			JsonObject data = request["data"] as JsonObject ?? new JsonObject();
			JsonObject response = play(path, player, data, ref changed);
			if (actions != null) response["pa"] = true;
			if (changed && (bool)response["success"])
				response["player"] = player.toJson();
			return response;
		}

		JsonObject play(string path, PlayerRecord player, JsonObject data, ref bool changed)
		{
			switch (path)
			{
				case "/play/reset-progress/":
					player.resetProgress();
					changed = true;
					return ok();
				case "/play/approve-task/":
					player.approveTask((int)Json.num(data, "taskId"), (int)Json.num(data, "serverId"), Json.num(data, "timer"));
					changed = true;
					return ok();
				case "/friends/get/":
				{
					// The players held under the social ids asked for (their "social:<service>:<id>" keys).
					JsonArray friends = new JsonArray();
					foreach (JsonNode n in data["ids"] as JsonArray ?? new JsonArray())
					{
						string sid = (string)n;
						foreach (KeyValuePair<string, string> k in _player_by_auth_token)
						{
							if (k.Key.StartsWith("social:") && k.Key.EndsWith(":" + sid))
							{
								JsonObject f = _players[k.Value].toJson();
								f["sid"] = sid;
								friends.Add(f);
							}
						}
					}
					return ok(new JsonObject { ["friends"] = friends });
				}
				case "/friends/use-referral/":
				{
					string token = Json.str(data, "token");
					if (token == null || !player.referral.Remove(token)) return fail();
					// The friend's prize, as the game's referral pop-up shows it (PriceList.CoinsForFriend).
					player.coins += 500;
					changed = true;
					return ok();
				}
				case "/payments/get-id/":
				{
					PlayerRecord.Payment p = new PlayerRecord.Payment
					{
						paymentId = (_next_payment_id++).ToString(),
						productId = Json.str(data, "productId"),
						playerId = player.playerId,
						price = Json.real(data, "price"),
					};
					_payments[p.paymentId] = p;
					return ok(new JsonObject { ["paymentId"] = p.paymentId });
				}
				case "/payments/status/":
					return ok(new JsonObject { ["status"] = paymentStatus(player, data, ref changed) });
				case "/payments/accept/":
				{
					PlayerRecord.Payment p;
					string id = Json.str(data, "paymentId") ?? "";
					if (!_payments.TryGetValue(id, out p) || p.playerId != player.playerId || !p.paid || p.delivered)
						return fail();
					p.delivered = true;
					player.pendingPayments.Remove(p);
					player.paymentHistory.Add((int)Math.Round(p.price));
					player.lastPayment = now();
					JsonObject benefit;
					if (p.productId != null && _benefits.TryGetValue(p.productId, out benefit))
						player.addGift(benefit, player.lastPayment, player.lastPayment);
					changed = true;
					return ok();
				}
				default:
					// Any other call the game makes (including the queue's own /play/sync/) is taken
					// as done.
					return ok();
			}
		}

		/// <summary>
		/// A payment is paid once the game reports the store's transaction for it; it then waits in
		/// the player's pending payments until accepted. A transaction pays once: reported again, it
		/// stands for its payment; reported without a payment id (a purchase the store restored), it
		/// first gets a payment of its own.
		/// </summary>
		string paymentStatus(PlayerRecord player, JsonObject data, ref bool changed)
		{
			PlayerRecord.Payment p;
			string id = Json.str(data, "paymentId") ?? "";
			string transaction = Json.str(data, "transactionId");
			if (transaction != null && _payment_by_transaction.ContainsKey(transaction))
				id = _payment_by_transaction[transaction];
			else if (transaction != null && id == "")
			{
				id = (_next_payment_id++).ToString();
				_payments[id] = new PlayerRecord.Payment { paymentId = id, productId = Json.str(data, "productId"), playerId = player.playerId, price = Json.real(data, "price") };
			}
			if (!_payments.TryGetValue(id, out p) || p.playerId != player.playerId)
				return "Failed";
			if (p.delivered)
				return "AlreadyPurchased";
			if (!p.paid)
			{
				if (string.IsNullOrEmpty(transaction))
					return "NoInfo";
				p.paid = true;
				_payment_by_transaction[transaction] = p.paymentId;
				if (p.productId == null) p.productId = Json.str(data, "productId");
				player.pendingPayments.Add(p);
				changed = true;
			}
			return "Finished";
		}

		PlayerRecord sessionPlayer(JsonObject request)
		{
			string token = Json.str(request, "token") ?? Json.str(request, "validationToken");
			string id;
			if (string.IsNullOrEmpty(token) || !_player_by_session.TryGetValue(token, out id))
				return null;
			string claimed = Json.str(request, "playerId");
			if (claimed != null && claimed != id)
				return null;
			return _players[id];
		}

		/// <summary>
		/// {"auth": [{userLanguage, userCountry, ...}], "player": {}, "a_token"?, "platform"}: the
		/// player of the auth token (or of a social id in the auth entries), else a new one.
		/// </summary>
		JsonObject auth(JsonObject request)
		{
			JsonObject entry = (request["auth"] as JsonArray)?.Count > 0 ? request["auth"][0] as JsonObject : null;
			PlayerRecord player = null;

			string a_token = Json.str(request, "a_token");
			string id;
			if (!string.IsNullOrEmpty(a_token) && _player_by_auth_token.TryGetValue(a_token, out id))
				player = _players[id];

			string social_key = null;
			if (entry != null)
			{
				string social_id = Json.str(entry, "id") ?? Json.str(entry, "token");
				if (!string.IsNullOrEmpty(social_id))
					social_key = "social:" + (Json.str(entry, "service") ?? "") + ":" + social_id;
			}
			if (player == null && social_key != null && _player_by_auth_token.TryGetValue(social_key, out id))
				player = _players[id];

			long t = now();
			if (player == null)
			{
				player = new PlayerRecord
				{
					playerId = (_next_player++).ToString() + _random.Next(1000000, 9999999),
					authToken = Guid.NewGuid().ToString("N"),
					created = t,
					previousLaunch = t,
					lastAuth = t,
				};
				_players[player.playerId] = player;
				_player_by_auth_token[player.authToken] = player.playerId;
			}
			if (social_key != null)
				_player_by_auth_token[social_key] = player.playerId;
			if (entry != null)
			{
				player.country = Json.str(entry, "userCountry") ?? player.country;
				player.language = Json.str(entry, "userLanguage") ?? player.language;
			}

			player.launch++;
			player.previousLaunch = player.lastAuth;
			player.lastAuth = t;

			string session = Guid.NewGuid().ToString("N");
			_player_by_session[session] = player.playerId;

			return ok(new JsonObject
			{
				["player"] = player.toJson(),
				["token"] = session,
				["a_token"] = player.authToken,
				["serverTime"] = t,
				["promo"] = promo(),
			});
		}

		/// <summary>
		/// The promo section of the sign-in answer, from promo.json next to the program: the games by
		/// id and the ids each zone shows.
		/// </summary>
		static JsonNode promo()
		{
			string text = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "promo.json"));
			return JsonNode.Parse(text, null, new System.Text.Json.JsonDocumentOptions { CommentHandling = System.Text.Json.JsonCommentHandling.Skip });
		}

		// ---- push service ----

		JsonObject push(string path, JsonObject request)
		{
			PlayerRecord player = sessionPlayer(request);
			if (player == null)
				return fail();
			switch (path)
			{
				case "/planPush/":
					if (request["pushes"] is JsonArray pushes)
						foreach (JsonNode p in pushes)
							if (p is JsonObject o)
							{
								// A push replaces the one of its type still waiting.
								player.plannedPushes.RemoveAll(w => pushType(w) == pushType(o));
								player.plannedPushes.Add((JsonObject)o.DeepClone());
							}
					break;
				case "/cancelPush/":
				{
					string type = Json.str(request, "pushTypeId");
					player.plannedPushes.RemoveAll(p => pushType(p) == type);
					break;
				}
				case "/cancelAllPushes/":
					player.plannedPushes.Clear();
					break;
			}
			return ok();
		}

		static string pushType(JsonObject push)
		{
			foreach (string key in new[] { "pushTypeId", "typeId", "type", "id" })
			{
				if (push.TryGetPropertyValue(key, out JsonNode n) && n != null)
					return n is JsonValue v && v.TryGetValue(out string s) ? s : n.ToJsonString();
			}
			return null;
		}

		// ---- level analytics ----

		JsonObject levelAnalytics(string path, JsonObject request)
		{
			if (sessionPlayer(request) == null)
				return fail();
			if (path == "/play/level-event/")
				_level_events.Add(request["data"] as JsonObject ?? new JsonObject());
			return ok();
		}
	}
}
