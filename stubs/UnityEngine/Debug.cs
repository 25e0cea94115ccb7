// Stand-in for the Unity engine's Debug: writes log lines to the console (errors and exceptions to standard error) and passes them to Application.logMessageReceived.
using System;

namespace UnityEngine
{
	public enum LogType
	{
		Error = 0,
		Assert = 1,
		Warning = 2,
		Log = 3,
		Exception = 4
	}

	public static class Debug
	{
		public static bool isDebugBuild => true;

		internal static void Write(LogType type, string message, string stackTrace)
		{
			if (type == LogType.Log) Console.WriteLine(message);
			else if (type == LogType.Warning) Console.WriteLine("Warning: " + message);
			else Console.Error.WriteLine((type == LogType.Exception ? "" : type + ": ") + message);
			Application.RaiseLog(message, stackTrace ?? "", type);
		}

		static string Text(object message)
		{
			return message == null ? "Null" : message.ToString();
		}

		public static void Log(object message) => Write(LogType.Log, Text(message), null);
		public static void Log(object message, Object context) => Log(message);
		public static void LogFormat(string format, params object[] args) => Log(string.Format(format, args));
		public static void LogWarning(object message) => Write(LogType.Warning, Text(message), null);
		public static void LogWarning(object message, Object context) => LogWarning(message);
		public static void LogWarningFormat(string format, params object[] args) => LogWarning(string.Format(format, args));
		public static void LogError(object message) => Write(LogType.Error, Text(message), null);
		public static void LogError(object message, Object context) => LogError(message);
		public static void LogErrorFormat(string format, params object[] args) => LogError(string.Format(format, args));

		public static void LogException(Exception exception)
		{
			Write(LogType.Exception, exception.GetType().FullName + ": " + exception.Message, exception.StackTrace);
			if (exception.StackTrace != null) Console.Error.WriteLine(exception.StackTrace);
		}

		public static void LogException(Exception exception, Object context) => LogException(exception);

		public static void Assert(bool condition)
		{
			if (!condition) Write(LogType.Assert, "Assertion failed", null);
		}

		public static void Assert(bool condition, object message)
		{
			if (!condition) Write(LogType.Assert, Text(message), null);
		}
	}
}
