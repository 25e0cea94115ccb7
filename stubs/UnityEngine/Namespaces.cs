// Stand-in for the Unity engine's sub-namespaces (and the I2 Localization plugin's) that src imports without using a type from them, and for UnityEngine.Assertions.Assert.
using System;

namespace UnityEngine.Rendering
{
	internal static class NamespaceMarker
	{
	}
}

namespace UnityEngine.UI
{
	internal static class NamespaceMarker
	{
	}
}

namespace UnityEngine.Purchasing
{
	internal static class NamespaceMarker
	{
	}
}

namespace I2.Loc
{
	internal static class NamespaceMarker
	{
	}
}

namespace UnityEngine.Assertions
{
	public class AssertionException : Exception
	{
		public AssertionException(string message, string userMessage) : base(userMessage == null ? message : message + "\n" + userMessage)
		{
		}
	}

	// As in the engine: a failed check logs an assertion, or throws when raiseExceptions is set.
	public static class Assert
	{
		public static bool raiseExceptions { get; set; }

		static void Fail(string message, string userMessage)
		{
			if (raiseExceptions) throw new AssertionException(message, userMessage);
			Debug.Write(LogType.Assert, userMessage == null ? message : message + "\n" + userMessage, null);
		}

		public static void IsTrue(bool condition, string message = null)
		{
			if (!condition) Fail("Value was False", message);
		}

		public static void IsFalse(bool condition, string message = null)
		{
			if (condition) Fail("Value was True", message);
		}

		public static void IsNull(object value, string message = null)
		{
			if (value is Object o ? o != null : value != null) Fail("Value was not Null", message);
		}

		public static void IsNotNull(object value, string message = null)
		{
			if (value is Object o ? o == null : value == null) Fail("Value was Null", message);
		}

		public static void AreEqual<T>(T expected, T actual, string message = null)
		{
			if (!Equals(expected, actual)) Fail("Values are not equal.\nExpected: " + expected + " == " + actual, message);
		}

		public static void AreNotEqual<T>(T expected, T actual, string message = null)
		{
			if (Equals(expected, actual)) Fail("Values are equal.\nExpected: " + expected + " != " + actual, message);
		}
	}
}
