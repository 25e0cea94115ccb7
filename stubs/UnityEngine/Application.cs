// Stand-in for the Unity engine's Application and Screen: the player's settings, held as plain values for a desktop host.
namespace UnityEngine
{
	public enum StackTraceLogType
	{
		None = 0
	}

	public static class Application
	{
		public static string persistentDataPath => EngineLoop.PersistentDataPath;
		public static string version => typeof(Application).Assembly.GetName().Version.ToString(3);
		public static int targetFrameRate { get; set; } = -1;

		/// <summary>
		/// Only logs the address; Unity opens it with the system's handler.
		/// </summary>
		public static void OpenURL(string url)
		{
			Debug.Log("Application.OpenURL: " + url);
		}

		/// <summary>
		/// Ignored here; Unity changes how stack traces are logged.
		/// </summary>
		public static void SetStackTraceLogType(LogType logType, StackTraceLogType stackTraceType)
		{
		}
	}

	public struct Resolution
	{
		public int width { get; set; }
		public int height { get; set; }
		public int refreshRate { get; set; }
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	public static class Screen
	{
		public static int width { get; private set; } = 1280;
		public static int height { get; private set; } = 720;
		public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
		public static Resolution currentResolution => new Resolution { width = 1280, height = 720, refreshRate = 60 };

		public static void SetResolution(int w, int h, bool fullscreen)
		{
			width = w;
			height = h;
		}
	}
}
