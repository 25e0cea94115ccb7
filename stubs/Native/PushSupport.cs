// Stand-in for the native push permission bridge: permission is never given, and asking answers no.
using UnityEngine;

public static class PushSupport
{
	public static bool hasGivenPermissions()
	{
		return false;
	}

	public static void askForPermissions()
	{
		Debug.Log("[PushSupport] push permission asked: not given");
	}
}
