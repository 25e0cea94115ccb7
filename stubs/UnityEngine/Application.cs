// Stand-in for the Unity engine's Application and Screen: the player's settings, held as plain values for a desktop host.
using System;

namespace UnityEngine
{
	public enum RuntimePlatform
	{
		OSXEditor = 0,
		OSXPlayer = 1,
		WindowsPlayer = 2,
		WindowsEditor = 7,
		IPhonePlayer = 8,
		Android = 11,
		LinuxPlayer = 13,
		LinuxEditor = 16,
		WebGLPlayer = 17
	}

	public enum StackTraceLogType
	{
		None = 0,
		ScriptOnly = 1,
		Full = 2
	}

	public enum NetworkReachability
	{
		NotReachable = 0,
		ReachableViaCarrierDataNetwork = 1,
		ReachableViaLocalAreaNetwork = 2
	}

	public static class Application
	{
		public delegate void LogCallback(string condition, string stackTrace, LogType type);

		public static event LogCallback logMessageReceived;

		internal static void RaiseLog(string condition, string stackTrace, LogType type)
		{
			logMessageReceived?.Invoke(condition, stackTrace, type);
		}

		public static string persistentDataPath => EngineLoop.PersistentDataPath;
		public static string dataPath => AppContext.BaseDirectory;

		public static RuntimePlatform platform
		{
			get
			{
				if (OperatingSystem.IsWindows()) return RuntimePlatform.WindowsPlayer;
				if (OperatingSystem.IsMacOS()) return RuntimePlatform.OSXPlayer;
				return RuntimePlatform.LinuxPlayer;
			}
		}

		public static bool isEditor => false;
		public static bool isPlaying => true;
		public static bool isMobilePlatform => false;
		public static string version => typeof(Application).Assembly.GetName().Version.ToString(3);
		public static string identifier => typeof(Application).Assembly.GetName().Name;
		public static int targetFrameRate { get; set; } = -1;
		public static NetworkReachability internetReachability => NetworkReachability.ReachableViaLocalAreaNetwork;

		public static void OpenURL(string url)
		{
			Debug.Log("Application.OpenURL: " + url);
		}

		public static void Quit()
		{
			Debug.Log("Application.Quit");
		}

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
		public static bool fullScreen { get; set; }
		public static float dpi => 96f;
		public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
		public static Resolution currentResolution => new Resolution { width = 1280, height = 720, refreshRate = 60 };
		public static Rect safeArea => new Rect(0f, 0f, width, height);

		public static void SetResolution(int w, int h, bool fullscreen)
		{
			width = w;
			height = h;
			fullScreen = fullscreen;
		}
	}
}
