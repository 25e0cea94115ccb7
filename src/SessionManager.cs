/// <summary>
/// Counts launches per device: init reads the stored count, defaulting to 0, adds one and stores it
/// back; before init, getLaunchOnTheDevice returns 0.
/// </summary>
public static class SessionManager {
	private const string _STORAGE_LAUNCH_ID_KEY = "launch_id";

	private static int _launch_number = 0;

	public static int getLaunchOnTheDevice() {
		return _launch_number;
	}

	public static void init() {
		_launch_number = KeyValue.readInt(_STORAGE_LAUNCH_ID_KEY, 0);
		_launch_number++;
		KeyValue.writeInt(_STORAGE_LAUNCH_ID_KEY, _launch_number);
	}
}
