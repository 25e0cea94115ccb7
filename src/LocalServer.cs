/*
 * In debug builds, loads the LocalServer asset from Resources and returns its serverUrl. Release
 * builds, a missing asset or a null URL give null.
 */
using UnityEngine;

public class LocalServer : ScriptableObject
{
	public const string ASSET_NAME = "LocalServer";

	public string serverUrl;

    public static string getServerUrl()
    {
        if (Debug.isDebugBuild)
        {
            LocalServer localServer = Resources.Load<LocalServer>(ASSET_NAME);
            if (localServer != null && localServer.serverUrl != null)
            {
                return localServer.serverUrl;
            }
        }
        return null;
    }
}
