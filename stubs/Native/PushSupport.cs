// Stand-in for the native push permission bridge: permission is given when the game asks for it, and not before.
using UnityEngine;

public static class PushSupport
{
	static bool given;

	public static bool hasGivenPermissions()
	{
		return given;
	}

	public static void askForPermissions()
	{
		given = true;
		Debug.Log("[PushSupport] push permission asked: given");
	}
}
