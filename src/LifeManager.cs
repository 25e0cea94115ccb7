using Sources.Managers.PushNotifications;

/// <summary>
/// The player's lives: up to Max_Lives, one spent on each level start and given back on a win,
/// refilled one every Refill_Interval_MS until full. While the player has unlimited lives (a time
/// window kept in the Player, on the server's clock) no life is spent. The count and the time of
/// the last refill are kept signed for the player in SecuredKeyValue. A push tells the player when
/// spent lives are full again.
/// </summary>
public class LifeManager
{
	public const int Max_Lives = 5;
	public const long Refill_Interval_MS = 30 * TimeUtilsMS.MILLIS_IN_MINUTE;

	private const string Storage_Key = "lives";

	/// <summary>
	/// What is stored: the count and the client time from which the next life is counted.
	/// </summary>
	public class State : JSONSupport
	{
		public int quantity = Max_Lives;
		public long lastRefill;

		public override JSONObject toJSON()
		{
			JSONObject obj = new JSONObject();
			obj.set("quantity", quantity);
			obj.set("lastRefill", lastRefill);
			return obj;
		}

		public override void fromJSON(JSONObject obj)
		{
			quantity = obj.getInt("quantity");
			lastRefill = obj.getLong("lastRefill");
		}
	}

	public readonly SignalInt signalOnLifeQuantityChanged = new SignalInt();
	public readonly SignalLong signalOnTimeToNextChanged = new SignalLong();

	private State _state = new State();
	private EachSecond _clock;
	private bool _was_unlimited;

	public int lifeQuantity
	{
		get
		{
			refill();
			return _state.quantity;
		}
	}

	/// <summary>
	/// Milliseconds until the next life, or until unlimited lives end while they last; 0 when lives
	/// are full.
	/// </summary>
	public long timeToNext
	{
		get
		{
			long now = TimeUtilsMS.Now;
			if (isUnlimitedLives())
				return unlimitedLivesEnd() - now;
			refill();
			if (_state.quantity >= Max_Lives)
				return 0;
			return System.Math.Max(0, _state.lastRefill + Refill_Interval_MS - now);
		}
	}

	public InnerProduct refillLivesProduct
	{
		get { return ProductId.RefillLivesFull; }
	}

	/// <summary>
	/// Runs on every login: reads the lives of the player now signed in and starts the timer.
	/// </summary>
	public void init()
	{
		_state = SecuredKeyValue.read<State>(Storage_Key, null) ?? new State { lastRefill = TimeUtilsMS.Now };
		_was_unlimited = isUnlimitedLives();
		// The clock object is made again when the engine drops it.
		if (_clock != EachSecond.Instance)
		{
			_clock = EachSecond.Instance;
			_clock.signalEachSecond.AddListener(onEachSecond);
		}
		refill();
		notify();
	}

	public bool isUnlimitedLives()
	{
		return TimeUtilsMS.Now < unlimitedLivesEnd();
	}

	public bool isFullLife()
	{
		return lifeQuantity >= Max_Lives;
	}

	public bool canStartLevel()
	{
		return isUnlimitedLives() || lifeQuantity > 0;
	}

	/// <summary>
	/// Spends a life for a level start; with unlimited lives nothing is spent. False when no life is
	/// left.
	/// </summary>
	public bool useLife()
	{
		if (isUnlimitedLives())
			return true;
		refill();
		if (_state.quantity <= 0)
			return false;
		// From full, the refill clock starts now.
		if (_state.quantity >= Max_Lives)
			_state.lastRefill = TimeUtilsMS.Now;
		_state.quantity--;
		save();
		PushNotificationsManager.scheduleFullLivesNotification(new PushInfo.PushInfoParams {
			interval = _state.lastRefill + (Max_Lives - _state.quantity) * Refill_Interval_MS - TimeUtilsMS.Now });
		return true;
	}

	/// <summary>
	/// Gives one life back (a level won, a friend's life, a video watched), never above full.
	/// </summary>
	public void returnLife()
	{
		refill();
		if (_state.quantity >= Max_Lives)
			return;
		_state.quantity++;
		if (_state.quantity >= Max_Lives)
		{
			_state.lastRefill = TimeUtilsMS.Now;
			PushNotificationsManager.cancelNotification(NotificationsInfoHolder.PUSH_ID_FULL_LIVES);
		}
		save();
	}

	public void makeLivesFull()
	{
		_state.quantity = Max_Lives;
		_state.lastRefill = TimeUtilsMS.Now;
		save();
		PushNotificationsManager.cancelNotification(NotificationsInfoHolder.PUSH_ID_FULL_LIVES);
	}

	/// <summary>
	/// Client time at which unlimited lives end; the Player keeps the window on the server's clock.
	/// </summary>
	private long unlimitedLivesEnd()
	{
		Player player = Api.Instance.currentPlayer;
		if (player == null || player.unlimitedLifesDuration <= 0)
			return 0;
		return Api.Instance.serverTimeToClient(player.unlimitedLifesStartTime + player.unlimitedLifesDuration);
	}

	/// <summary>
	/// Adds the lives that came since the last refill; the part of an interval already waited
	/// counts towards the next one.
	/// </summary>
	private void refill()
	{
		if (_state.quantity >= Max_Lives)
			return;
		long now = TimeUtilsMS.Now;
		long passed = now - _state.lastRefill;
		if (passed < Refill_Interval_MS)
			return;
		long count = passed / Refill_Interval_MS;
		if (_state.quantity + count >= Max_Lives)
		{
			_state.quantity = Max_Lives;
			_state.lastRefill = now;
		}
		else
		{
			_state.quantity += (int)count;
			_state.lastRefill += count * Refill_Interval_MS;
		}
		save();
	}

	private void save()
	{
		SecuredKeyValue.write(Storage_Key, _state);
		signalOnLifeQuantityChanged.Invoke(_state.quantity);
	}

	private void notify()
	{
		signalOnLifeQuantityChanged.Invoke(_state.quantity);
		signalOnTimeToNextChanged.Invoke(timeToNext);
	}

	private void onEachSecond()
	{
		refill();
		// The labels change to and from the unlimited view when the window opens or ends.
		bool unlimited = isUnlimitedLives();
		if (unlimited != _was_unlimited)
		{
			_was_unlimited = unlimited;
			signalOnLifeQuantityChanged.Invoke(_state.quantity);
		}
		signalOnTimeToNextChanged.Invoke(timeToNext);
	}

	#region Singleton

	private static LifeManager _instance;

	public static LifeManager Instance
	{
		get
		{
			if (_instance == null)
				_instance = new LifeManager();
			return _instance;
		}
	}

	#endregion
}
