// Stand-in for the native device bridge: keeps the push token, answers the time zone offset from .NET, and has no launch data or install referrer.
using System;
using UnityEngine;

public class UCoreNative
{
	static UCoreNative instance;
	public static UCoreNative Instance => instance ??= new UCoreNative();

	// The last push token given to the bridge; null until one arrives.
	public static string pushToken;
	// Extra data the app was opened with (a tapped push); none on this machine.
	public static string launchParams;
	// The store's install referrer; none on this machine.
	public static string installReferrer;
	public static bool isInIosSimulator => false;

	public SignalVoid signalOnTokenReceived = new SignalVoid();
	public SignalVoid signalOnInstallWithReferrer = new SignalVoid();
	public SignalVoid signalOnOpenAppWithExtraData = new SignalVoid();

	public void setPushNotificationToken(string token)
	{
		pushToken = token;
		Debug.Log("[UCoreNative] push token set");
		signalOnTokenReceived.Invoke();
	}

	public string getPushNotificationToken()
	{
		return pushToken;
	}

	// Minutes east of UTC of the local time zone now, e.g. 180 for UTC+3.
	public static int getTimezoneOffset()
	{
		return (int)TimeZoneInfo.Local.GetUtcOffset(DateTime.UtcNow).TotalMinutes;
	}
}
