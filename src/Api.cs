/*
 * Authenticates the player against a backend, holds the session token, the current player, the
 * promo data and a server clock offset, and sends JSON requests as coroutines. authenticate builds
 * the login body and sends it through apiRequest, which posts it with WWW and unwraps the reply.
 * initFromServerResponse then stores the token, the persisted auth token, the clock offset, the
 * promo data, the pricelist and the player before reporting success. apiAuthRequest wraps calls
 * with the token, the player id and any queued pending actions, and returns or confirms those
 * actions according to the server's "pa" flag. Push notification calls go to a separate
 * notification URL, and relogin discards the singleton so the next access starts from defaults.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text;
using Sources.api.entities;
using UnityEngine;

public class Api {
    /// <summary>
    /// As called from apiRequest, the json argument is never null, because an empty object replaces
    /// a missing result.
    /// </summary>
    public delegate void CallbackApi(bool success, JSONType json);

    /// <summary>
    /// Per-call options for apiRequest: a non-empty overrideApiUrl replaces GameConfig.ApiUrl,
    /// extractData chooses between the reply's "data" field and the whole reply root, and
    /// appendTime adds time and random query values to the URL.
    /// </summary>
    public class RequestParameters {
        public string overrideApiUrl;
        public bool extractData = true;
        public bool appendTime = true;
    }

    private const string SERVER_TIME_STORAGE = "serverTime";

    /// <summary>
    /// Session token from the last online login, sent in authenticated and notification requests;
    /// it lives only in memory and is emptied by authenticateOffline.
    /// </summary>
    private string _token;
    private Player _current_player = new Player();
    private PromoGames _promo = new PromoGames();
    /// <summary>
    /// Lazy-load flag for _serverTimeDiff, which holds client time minus server time as last
    /// reported by the server.
    /// </summary>
    private bool _serverTimeRead = false;
    private long _serverTimeDiff = 0;

    public SignalPlayer signalPlayerUpdated = new SignalPlayer();

    public bool isOnline { get; private set; }

    /// <summary>
    /// The getter reads storage only once; the setter also sets the read flag, so a later get
    /// cannot overwrite a fresh value with the older stored one, and it writes only when the value
    /// changes.
    /// </summary>
    private long serverTimeDiff
    {
        get
        {
            if (!_serverTimeRead)
            {
                _serverTimeRead = true;
                _serverTimeDiff = KeyValue.readLong(SERVER_TIME_STORAGE);
            }
            return _serverTimeDiff;
        }
        set
        {
            if (_serverTimeDiff != value)
            {
                _serverTimeDiff = value;
                _serverTimeRead = true;
                KeyValue.writeLong(SERVER_TIME_STORAGE, _serverTimeDiff);
            }
        }
    }

    public Player currentPlayer
    {
        get { return _current_player; }
        // Marks the player as local, syncs ApiPendingActions with the new id and data, and only
        // then notifies listeners, so handlers see the pending-action state already switched.
        set
        {
            _current_player = value;
            _current_player.isMe = true;

            ApiPendingActions pending_actions = ApiPendingActions.Instance;
            pending_actions.setPlayerId(_current_player.playerId);
            pending_actions.updatePlayer(_current_player);

            signalPlayerUpdated.Invoke(_current_player);
        }
    }

    public void notifyPlayerUpdated()
    {
        signalPlayerUpdated.Invoke(_current_player);
    }

    public PromoGames promoGames
    {
        get { return _promo; }
    }

    public bool isFirstLaunch
    {
        get { return _current_player.launch == 1; }
    }

    private const string STORAGE_AUTH_TOKEN = "auth.token";
    /// <summary>
    /// Auth token persisted in KeyValue; the setter flushes at once so the write is not left
    /// buffered.
    /// </summary>
    private string authToken
    {
        get { return KeyValue.readString(STORAGE_AUTH_TOKEN); }
        set
        {
            KeyValue.writeString(STORAGE_AUTH_TOKEN, value);
            KeyValue.flush();
        }
    }

    public bool hasAuthorizedAtLeastOnce()
    {
        return !string.IsNullOrEmpty(authToken);
    }

    public void resetAuthToken()
    {
        authToken = string.Empty;
    }

    /// <summary>
    /// Fills only null language and country fields, leaving empty strings as they are; the entries
    /// are changed in place and the same list is returned.
    /// </summary>
    private List<SocialAuthData> prepareAuthData(List<SocialAuthData> data)
    {
        string ln = Translation.Instance.language;
        string country = PreciseLocale.GetRegion().ToLower();

        foreach (SocialAuthData d in data)
        {
            if (d.userLanguage == null)
            {
                d.userLanguage = ln;
            }
            if (d.userCountry == null)
            {
                d.userCountry = country;
            }
        }
        return data;
    }

    public string getSupportedLanguage()
    {
        return Translation.Instance.language;
    }

    private void readPromoInfo(JSONObject response)
    {
        // Without a "promo" key the previously held promo data stays in place.
        if (response.hasKey("promo"))
        {
            _promo = JSONObject.read<PromoGames>(response.getObject("promo"));
        }
    }

    /// <summary>
    /// Returns null when the key is missing, the object is null, or playerId is null or empty;
    /// updatePlayer ignores null, so such replies leave the current player unchanged.
    /// </summary>
    public Player readPlayerFromResponse(JSONObject response)
    {
        if (response.hasKey("player"))
        {
            JSONObject json_player = response.getObject("player");
            if (json_player != null)
            {
                Player player = JSONObject.read<Player>(json_player);
                if (player.playerId != null && player.playerId.Length > 0)
                {
                    return player;
                }
            }
        }
        return null;
    }

    private void readPricelistFromResponse(JSONObject response)
    {
        if (response.hasKey("pricelist"))
        {
            JSONObject p = response.getObject("pricelist");
            if (p != null)
            {
                PurchasesFromBackend purchase = JSONObject.read<PurchasesFromBackend>(p);
                if (purchase != null)
                {
                    PricelistManager.Instance.saveNewPricelistFromBackend(purchase);
                }
            }
        }
    }

    /// <summary>
    /// Converts the creation time with the current offset, keeps the player as the offline
    /// fallback, assigns currentPlayer (which fires signalPlayerUpdated), then logs the level as
    /// the list count plus one, so three entries log level 4.
    /// </summary>
    private void updatePlayer(Player player)
    {
        if (player != null)
        {
            player.createdLocal = serverTimeToClient(player.created);
            ApiOnline.offlinePlayer = player;
            currentPlayer = player;
            Statistics2.logLevelUp(currentPlayer.level.Count + 1);
        }
    }

    public void updatePlayerFromResponse(JSONObject response)
    {
        Player player = readPlayerFromResponse(response);
        updatePlayer(player);
    }

    /// <summary>
    /// Needs both a player object and a non-empty token; otherwise it reports false and changes
    /// nothing, not even isOnline.
    /// </summary>
    private void initFromServerResponse(JSONObject response, CallbackSuccess callback)
    {
        JSONObject _player = response.getObject("player");
        string _token = response.getString("token");
        if (_player == null || _token == null || _token.Length == 0)
        {
            callback(false);
            return;
        }

        isOnline = true;

        // Secured storage is keyed by the player id before updatePlayer runs, so anything reacting
        // to the player signal already uses that player's storage.
        SecuredKeyValue.init(_player.getString("playerId"));

        this._token = _token;

        // The stored auth token is replaced only when the reply carries a non-empty one; otherwise
        // the previous token is kept for the next login.
        string server_auth_token = response.getString("a_token");
        if (server_auth_token != null && server_auth_token.Length > 0)
        {
            authToken = server_auth_token;
        }

        if (response.hasKey(SERVER_TIME_STORAGE))
        {
            // Computed before updatePlayer so createdLocal uses the new offset: with now 1,000,500
            // and server time 1,000,000 the offset is 500, and created 900,000 becomes 900,500. A
            // non-positive value keeps the old offset.
            long st = response.getLong(SERVER_TIME_STORAGE);
            if (st > 0)
            {
                serverTimeDiff = TimeUtilsMS.Now - st;
            }
        }

        readPromoInfo(response);
        readPricelistFromResponse(response);

        Player player = readPlayerFromResponse(response);
        updatePlayer(player);

        callback(true);
    }

    /// <summary>
    /// Reuses the last player stored in ApiOnline.offlinePlayer or creates one, and empties _token,
    /// so the notification calls then report false right away.
    /// </summary>
    public void authenticateOffline(CallbackVoid callback)
    {
        Player offline_player = ApiOnline.offlinePlayer;

        if (offline_player == null)
        {
            offline_player = ApiOnline.createOfflinePlayer();
            Debug.Log("[ONLINE] Create new offline player");
        }
        else
        {
            Debug.Log("[ONLINE] Use previous player");
        }

        SecuredKeyValue.init(offline_player.playerId);

        isOnline = false;
        _token = string.Empty;
        updatePlayer(offline_player);

        callback();
    }

    /// <summary>
    /// Sends the auth list, an empty player object, the stored auth token when one exists, and the
    /// platform; extractData makes the reply's "data" object the input to initFromServerResponse.
    /// </summary>
    public void authenticate(List<SocialAuthData> data, CallbackSuccess callback)
    {
        data = prepareAuthData(data);

        JSONObject json = new JSONObject();
        json.set("auth", data);
        json.set("player", new JSONObject());
        string _authToken = authToken;
        if (_authToken != null && _authToken.Length > 0)
        {
            json.set("a_token", authToken);
        }
        json.set("platform", "android");

        RequestParameters parameters = new RequestParameters() { extractData = true };
        CallbackApi cbApi = delegate(bool success, JSONType result) {
            if (!success)
            {
                callback(false);
                return;
            }
            initFromServerResponse(result.toObject(), callback);
        };
        EachSecond.startCoroutine(apiRequest("/auth/", json, cbApi, parameters));
    }

    /// <summary>
    /// Coroutine that POSTs the JSON as UTF-8 and always ends with exactly one callback whose
    /// result is never null. success is the server's "success" flag; with extractData it yields
    /// "data" only when that flag is true, and without it yields the whole reply root even on
    /// false.
    /// </summary>
    IEnumerator apiRequest(string url, JSONObject data, CallbackApi callback, RequestParameters config, bool repeat_on_fail = false)
    {
        string o_data = data.ToString();

        string apiUrl = string.IsNullOrEmpty(config.overrideApiUrl) ? GameConfig.ApiUrl : config.overrideApiUrl;

        string call_url = apiUrl + url;
        if (config.appendTime)
        {
            // For example "/auth/" becomes the base URL plus "/auth/?t=" with the current time and
            // "&r=" with a random value from 0 to 1.
            call_url = call_url + "?t=" + TimeUtilsMS.Now.ToString() + "&r=" + Random.value;
        }

        UTF8Encoding encoding = new UTF8Encoding();
        byte[] raw_data = encoding.GetBytes(o_data);
        Dictionary<string, string> postHeader = new Dictionary<string, string>();
        postHeader.Add("Content-Type", "text/json");

        // netword_success only means a reply arrived without a transport error; it is separate
        // from success, which comes from the reply body.
        bool success = false;
        bool netword_success = false;
        bool first_made = false;

        JSONType result = null;
        do
        {
            // The half-second pause applies only before retries, never before the first attempt.
            if (first_made)
            {
                yield return new WaitForSeconds(0.5f);
            }
            first_made = true;

            WWW request = new WWW(call_url, raw_data, postHeader);
            yield return request;

            // A transport error leaves success false and result null; the loop repeats only when
            // repeat_on_fail is set, while a reply whose "success" is false is never retried.
            if (request.error != null)
            {
                Debug.LogWarning("Request error: " + request.error + " " + call_url);
            }
            else
            {
                netword_success = true;

                string txt_result = encoding.GetString(request.bytes);
                JSONObject response = new JSONObject(txt_result);

                success = response.getBool("success");
                if (success && config.extractData)
                {
                    result = response.get("data");
                }

                if (!config.extractData)
                {
                    result = new JSONType(response.root);
                }
            }
        } while (!netword_success && repeat_on_fail);

        if (result == null)
        {
            result = JSONType.createEmptyObject();
        }
        callback(success, result);
    }

    /// <summary>
    /// Refuses at once when ApiOnline reports offline. Otherwise it wraps data with the token and
    /// player id and attaches queued pending actions as "pa". The reply's "pa" flag decides whether
    /// the actions are confirmed or handed back, and a "player" key refreshes the current player.
    /// The callback's success is the reply's "success" flag, not the "pa" result.
    /// </summary>
    public void apiAuthRequest(string url, JSONObject data, CallbackApi callback, bool repeat_on_fail = false)
    {
        if (!ApiOnline.isOnline)
        {
            callback(false, JSONType.createEmptyObject());
            return;
        }

        JSONObject request = new JSONObject();
        request.set("token", _token);
        request.set("playerId", currentPlayer.playerId);
        request.set("data", data);

        List<PendingAction> pending_actions = ApiPendingActions.Instance.takePendingActions();
        if (pending_actions.Count > 0)
        {
            request.set("pa", JSONArray.toArray(pending_actions));
        }

        RequestParameters parameters = new RequestParameters() { extractData = false };
        EachSecond.startCoroutine(apiRequest(url, request, delegate(bool success, JSONType json) {

            JSONObject response = json.toObject();
            bool ok = false;
            JSONType result = null;
            if (response != null)
            {
                if(pending_actions.Count > 0)
                {
                    ok = response.getBool("pa");
                    if (!ok)
                    {
                        ApiPendingActions.Instance.returnPendingActions(pending_actions);
                    }
                    else
                    {
                        ApiPendingActions.Instance.confirmDelivery();
                    }
                }

                if(response.hasKey("player"))
                {
                    updatePlayerFromResponse(response);
                }

                result = response.get("data");
            }
            if (result == null)
            {
                result = JSONType.createEmptyObject();
            }

            // Called in every outcome, after the confirm-or-return step above.
            ApiPendingActions.Instance.confirmPendingActionsDelivered();

            callback(success, result);
        }, parameters, repeat_on_fail));
    }

    /// <summary>
    /// Same envelope as apiAuthRequest but sent to a caller-given base URL without time parameters;
    /// pending actions are neither sent nor touched and the player is never updated.
    /// </summary>
    public void apiAuthRequestExternal(string apiUrl, string url, JSONObject data, CallbackApi callback)
    {
        if (!ApiOnline.isOnline)
        {
            callback(false, JSONType.createEmptyObject());
            return;
        }

        JSONObject request = new JSONObject();
        request.set("token", _token);
        request.set("playerId", currentPlayer.playerId);
        request.set("data", data);

        RequestParameters parameters = new RequestParameters() { extractData = false, overrideApiUrl = apiUrl, appendTime = false };
        EachSecond.startCoroutine(apiRequest(url, request, delegate(bool success, JSONType json) {

            JSONObject response = json.toObject();
            JSONType result = null;
            if (response != null)
            {
                result = response.get("data");
            }
            if (result == null)
            {
                result = JSONType.createEmptyObject();
            }

            callback(success, result);
        }, parameters));
    }

    public void resetProgress(CallbackSuccess callback)
    {
        JSONObject request = new JSONObject();
        // Local best scores are cleared only when the server reports success.
        Instance.apiAuthRequest("/play/reset-progress/", request, delegate (bool success, JSONType json) {
            if (success)
                LevelManager.Instance.clearBestScores();
            callback(success);
        });
    }

    /// <summary>
    /// Sends no token; the result is true only when the reply has "success" true and contains a
    /// "ping" key.
    /// </summary>
    public void apiPing(CallbackSuccess callback)
    {
        JSONObject request = new JSONObject();
        RequestParameters parameters = new RequestParameters() { extractData = false };
        EachSecond.startCoroutine(apiRequest("/ping/", request, delegate(bool success, JSONType json) {
            bool result = false;
            if (success)
            {
                JSONObject response = json.toObject();
                if (response.hasKey("ping"))
                {
                    result = true;
                }
            }
            callback(result);
        }, parameters));
    }

    public void scheduleNotification(Sources.api.entities.PushNotification pushNotification, CallbackSuccess callback)
    {
        List<Sources.api.entities.PushNotification> pns = new List<Sources.api.entities.PushNotification>();
        pns.Add(pushNotification);
        scheduleNotifications(pns, callback);
    }

    /// <summary>
    /// Needs both a push token and a session token, or it reports false without sending. The device
    /// token is sent as a one-element list prefixed with "gp::", together with each notification's
    /// JSON, and the callback passes on only the success flag.
    /// </summary>
    public void scheduleNotifications(IEnumerable<Sources.api.entities.PushNotification> pushNotifications, CallbackSuccess callback)
    {
        string pushNotificationToken = UCoreNative.Instance.getPushNotificationToken();
        Debug.Log("[PushNotifications] scheduleNotifications with token: " + pushNotificationToken);
        if (string.IsNullOrEmpty(pushNotificationToken) || string.IsNullOrEmpty(_token))
        {
            callback(false);
            return;
        }

        string service = string.Empty;
        service = "gp::";
        var tokens = new List<string> {service + pushNotificationToken};
        var jsonArray = new JSONArray();
        foreach (var pushNotification in pushNotifications)
        {
            jsonArray.Add(pushNotification.toJSON());
        }
        JSONObject json = new JSONObject();
        json.set("validationToken", _token);
        json.set("playerId", currentPlayer.playerId);
        json.set("tokens", JSONArray.toArray(tokens));
        json.set("pushes", jsonArray);

        RequestParameters parameters = new RequestParameters()
        {
            extractData = false,
            overrideApiUrl = GameConfig.NotificationApiUrl,
        };
        CallbackApi cbApi = delegate (bool success, JSONType result)
        {
            callback(success);
        };

        EachSecond.startCoroutine(apiRequest("/planPush/", json, cbApi, parameters));
    }
    
    /// <summary>
    /// Uses the same guard and request shape as scheduleNotifications, but removes the
    /// notifications of one push type.
    /// </summary>
    public void cancelNotification(string pushTypeId, CallbackSuccess callback)
    {
        string pushNotificationToken = UCoreNative.Instance.getPushNotificationToken();
        Debug.Log("[PushNotifications] cancelNotification with token: " + pushNotificationToken);
        if (string.IsNullOrEmpty(pushNotificationToken) || string.IsNullOrEmpty(_token))
        {
            callback(false);
            return;
        }

        JSONObject json = new JSONObject();
        json.set("validationToken", _token);
        json.set("playerId", currentPlayer.playerId);
        json.set("pushTypeId", pushTypeId);

        RequestParameters parameters = new RequestParameters()
        {
            extractData = false,
            overrideApiUrl = GameConfig.NotificationApiUrl,
        };
        CallbackApi cbApi = delegate(bool success, JSONType result)
        {
            callback(success);
        };

        EachSecond.startCoroutine(apiRequest("/cancelPush/", json, cbApi, parameters));
    }
    
    /// <summary>
    /// Same guard and shape again, with no type given, removing every planned push for the player.
    /// </summary>
    public void cancelNotifications(CallbackSuccess callback)
    {
        string pushNotificationToken = UCoreNative.Instance.getPushNotificationToken();
        Debug.Log("[PushNotifications] cancelNotifications with token: " + pushNotificationToken);
        if (string.IsNullOrEmpty(pushNotificationToken) || string.IsNullOrEmpty(_token))
        {
            callback(false);
            return;
        }

        JSONObject json = new JSONObject();
        json.set("validationToken", _token);
        json.set("playerId", currentPlayer.playerId);

        RequestParameters parameters = new RequestParameters()
        {
            extractData = false,
            overrideApiUrl = GameConfig.NotificationApiUrl,
        };
        CallbackApi cbApi = delegate(bool success, JSONType result)
        {
            callback(success);
        };

        EachSecond.startCoroutine(apiRequest("/cancelAllPushes/", json, cbApi, parameters));
    }

    /// <summary>
    /// Inverse of clientTimeToServer: with an offset of 500, server time 1000 maps to 1500, and
    /// 1500 maps back to 1000.
    /// </summary>
    public long serverTimeToClient(long timeInSeconds)
    {
        return timeInSeconds + serverTimeDiff;
    }

    public long clientTimeToServer(long timeInSeconds)
    {
        return timeInSeconds - serverTimeDiff;
    }

    /// <summary>
    /// Clears the stored auth token through Instance, creating one first if none exists, resets
    /// ApiLevel and ApiPendingActions, then drops the singleton. The next Instance starts with a
    /// default player, default promo data and no session token.
    /// </summary>
    public static void relogin()
    {
        Instance.authToken = string.Empty;
        ApiLevel.relogin();
        ApiPendingActions.relogin();
        instance = null;
    }

    #region Singleton

    private static Api instance = null;

    /// <summary>
    /// Created lazily on first access; relogin sets the field back to null so the next access
    /// builds a new one.
    /// </summary>
    public static Api Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new Api();
            }
            return instance;
        }
    }

    #endregion
}
