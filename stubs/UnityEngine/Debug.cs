// Stand-in for the Unity engine's Debug: writes log lines to the console (errors and exceptions to standard error).
using System;

namespace UnityEngine
{
	public enum LogType
	{
		Error = 0,
		Warning = 2,
		Log = 3,
		Exception = 4
	}

	public static class Debug
	{
		/// <summary>
		/// Fixed true here; Unity gives true only in development builds and the editor.
		/// </summary>
		public static bool isDebugBuild => true;

		static void Write(LogType type, string message)
		{
			if (type == LogType.Log) Console.WriteLine(message);
			else if (type == LogType.Warning) Console.WriteLine("Warning: " + message);
			else Console.Error.WriteLine((type == LogType.Exception ? "" : type + ": ") + message);
		}

		static string Text(object message)
		{
			return message == null ? "Null" : message.ToString();
		}

		public static void Log(object message) => Write(LogType.Log, Text(message));
		public static void LogWarning(object message) => Write(LogType.Warning, Text(message));
		public static void LogError(object message) => Write(LogType.Error, Text(message));
		/// <summary>
		/// The context object is dropped.
		/// </summary>
		public static void LogError(object message, Object context) => LogError(message);

		public static void LogException(Exception exception)
		{
			Write(LogType.Exception, exception.GetType().FullName + ": " + exception.Message);
			if (exception.StackTrace != null) Console.Error.WriteLine(exception.StackTrace);
		}
	}
}
