// Stand-in for the NativeShare plugin: there is no system share sheet, so the shared text is written to the log.
using UnityEngine;

public class NativeShare
{
	public static void Share(string text)
	{
		Debug.Log("[NativeShare] " + text);
	}
}
