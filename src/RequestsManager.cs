/*
 * Tracks friends' life requests and handles asking for, sending and accepting lives through
 * SocialRequests. updateRequests loads pending requests into pending_requests and fires
 * signalOnRequestUpdated, and the two filtered getters read that list. Accepting deletes the
 * requests remotely, reloads the list, then stamps each friend in requestsCache so that friend's
 * requests stay hidden for REQUESTS_TIMEOUT even if the reload still returns them. A separate
 * stored timestamp paces the send-lives prompt.
 */
using System.Collections.Generic;

public class RequestsManager {
	
	
	private const  int REQUESTS_TIMEOUT  = 300 ;
	
	private const string LIFE_OBJECT = "life";
	
	
	
	
	private const string SEND_LIVES_KEY  = "last_send_life" ;
	/// <summary>
	/// Compared with the gap between two TimeUtilsMS.Now readings in isTimeToSendLives.
	/// </summary>
	private const long SEND_LIVES_INTERVAL  = 129600000 ;
	
	private static RequestsManager instance;

	public SignalVoid signalOnRequestUpdated = new SignalVoid();
	
	/// <summary>
	/// Maps "prefix_friendId" to the TimeUtilsMS.Now reading taken when that friend's request was
	/// accepted; it lives only as long as this instance.
	/// </summary>
	readonly Dictionary<string, long> requestsCache = new Dictionary<string, long>();
	
	public RequestsManager()
	{
	}

	List<SocialRequests.ObjectRequest> pending_requests = new List<SocialRequests.ObjectRequest>();
	List<SocialRequests.ObjectRequest> pendingRequests
	{
		// Assigning through this setter is what notifies listeners, so new lists must go through
		// it rather than the field.
		set	
		{
			pending_requests = value;
			signalOnRequestUpdated.Invoke();
		}
	}
	
	void updateRequests(CallbackVoid callback)
	{
		if (callback == null)
		{
			callback = delegate() {};
		}
		
		SocialRequests.Instance.getPendingRequestsWithPayload(delegate(List<SocialRequests.ObjectRequest> list) {
			pendingRequests = list;
			callback();
		});
	}
	
	public void init()
	{
		updateRequests(null);
	}
	
	public void askForLives(List<string> user_ids, CallbackSuccess callback)
	{
		SocialRequests.Instance.askForObject( Translation._("I need your help. Give me a Life."), user_ids, LIFE_OBJECT, callback);
	}
	
	public void sendLives(List<string> user_ids, CallbackSuccess callback)
	{
		SocialRequests.Instance.sendObject( Translation._("I am giving you a Life. Play the game now!"), user_ids, LIFE_OBJECT, callback);
	}
	
	public void inviteFriends(List<string> ids, CallbackSuccess callback)
	{
		InviteFriendsPopUp.markInvited();
		SocialRequests.Instance.inviteFriends( Translation._("Play with me! You will like it!"), ids, callback);
	}
	
	public bool isTimeToSendLives()
	{
		// Every condition below must hold; otherwise false.
		if ( !ApiAuth.Instance.isSocialLoggedIn )
			return false;
		
		Player currenPlayer = Api.Instance.currentPlayer;
		if (currenPlayer.launch > 4 && 
			LevelManager.Instance.playerNextLevel >= 15 &&
		    FriendsManager.Instance.invitableFriends.Count > 0)
		{
			// A missing key reads as 0, so the first check compares now against 0.
			long lastSent = KeyValue.readLong(SEND_LIVES_KEY, 0);
			long now = TimeUtilsMS.Now;
			
			if (now - lastSent > SEND_LIVES_INTERVAL)
			{
				return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// Call this when the prompt is shown, so isTimeToSendLives stays false until the interval
	/// passes again.
	/// </summary>
	public void sendLivesShown()
	{
		KeyValue.writeLong(SEND_LIVES_KEY, TimeUtilsMS.Now);
	}
	
	/// <summary>
	/// True when the key is absent or more than REQUESTS_TIMEOUT has passed, e.g. accepted at 1000:
	/// at 1300 the gap is 300, not greater, so false; at 1301 it is true.
	/// </summary>
	private bool isAcceptedId(string prefix, string id)
	{
		string key = prefix + "_" + id;
		if (requestsCache.ContainsKey(key))
		{
			long oldTimestamp = requestsCache[key];
			long now = TimeUtilsMS.Now;
			if (now - oldTimestamp > REQUESTS_TIMEOUT)
			{
				return true;
			}
		}
		else
		{
			return true;
		}
		return false;
	}
	
	private void acceptId(string prefix, string id)
	{
		string key = prefix + "_" + id;
		requestsCache[key] = TimeUtilsMS.Now;
	}
	
	public void askLiveAccept(List<SocialRequests.ObjectRequest> requests, CallbackSuccess callback)
	{
		List<SocialRequests.Request> request_list = new List<SocialRequests.Request>();
		List<string> user_ids = new List<string>();
		
		foreach(var r in requests)
		{
			request_list.Add(r.request);
			user_ids.Add(r.friend.id);
		}
		
		// The list is reloaded whether or not the delete succeeded; friends are stamped only on
		// success, before lives are sent back to them.
		SocialRequests.Instance.deleteRequests(request_list, delegate(bool success) {
			updateRequests(delegate() {
				if (success)
				{
					foreach(var r in requests)
						acceptId("ask_life", r.friend.id);
					sendLives(user_ids, callback);
				}
				else
				{
					callback(false);
				}
			});
		});
	}
	
	public void sendLivesAccept(List<SocialRequests.ObjectRequest> requests, CallbackSuccess callback)
	{
		List<SocialRequests.Request> request_list = new List<SocialRequests.Request>();
		
		foreach(var r in requests)
			request_list.Add(r.request);
		
		SocialRequests.Instance.deleteRequests(request_list, delegate(bool success) {
			updateRequests(delegate() {
				if (success)
				{
					foreach(var r in requests)
					{
						acceptId("send_life", r.friend.id);
						// Each accepted request returns one life, including several from the same
						// friend.
						LifeManager.Instance.returnLife();
					}
					callback(true);
				}
				else
				{
					callback(false);
				}
			});
		});
	}
	
	/// <summary>
	/// Keeps the first request per friend id in input order and drops the rest.
	/// </summary>
	List<SocialRequests.ObjectRequest> getUnique(List<SocialRequests.ObjectRequest> arr)
	{
		List<SocialRequests.ObjectRequest> result = new List<SocialRequests.ObjectRequest>();
		List<string> ids = new List<string>();
		foreach(var to_r in arr)
		{
			string id = to_r.friend.id;
			if ( !ids.Contains(id))
			{
				ids.Add(id);
				result.Add(to_r);
			}
		}
		
		return result;
	}
	
	List<SocialRequests.ObjectRequest> getRequests(string object_id, SocialRequests.RequestMode type, string cache_key)
	{	
		List<SocialRequests.ObjectRequest> result = new List<SocialRequests.ObjectRequest>();
		
		foreach(var r in pending_requests)
		{
			// Requests of friends accepted within REQUESTS_TIMEOUT are filtered out.
			if ( r.mode == type && r.objectId == LIFE_OBJECT && isAcceptedId(cache_key, r.friend.id))
				result.Add(r);
		}
		
		return getUnique(result);
	}
	public List<SocialRequests.ObjectRequest> askForLivesRequests
	{
		get
		{
			return getRequests(LIFE_OBJECT, SocialRequests.RequestMode.Ask, "ask_life");
		}
	}
	
	public List<SocialRequests.ObjectRequest> sendLiveRequests
	{
		get
		{
			return getRequests(LIFE_OBJECT, SocialRequests.RequestMode.Send, "send_life");
		}
	}
	
	public int getRequestQuantity()
	{
		// Both getters rebuild and filter their lists on each call.
		return askForLivesRequests.Count + sendLiveRequests.Count;
	}
	
	public static void relogin()
	{
		// The next Instance access builds a new manager with an empty cache, list and signal.
		instance = null;
	}
	
	public static RequestsManager Instance
	{
		get
		{
			if (instance == null)
				instance = new RequestsManager();
			return instance;
		}
	}
}
