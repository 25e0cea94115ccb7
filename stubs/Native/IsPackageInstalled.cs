// Stand-in for the native package bridge: no other package is installed and no URL scheme is handled; opening the store logs its address.
using UnityEngine;

public static class IsPackageInstalled
{
	public enum OpenMode
	{
		Review
	}

	public static bool isPackageInstalled(string packageName)
	{
		return false;
	}

	public static bool isPackageInstalled(ApplicationPackage package)
	{
		return false;
	}

	public static bool canUseUrlSchema(string schema)
	{
		return false;
	}

	public static void openStore(ApplicationPackage package, OpenMode mode)
	{
		Debug.Log("[IsPackageInstalled] open store (" + mode + "): " + storeUrl(package));
	}

	// The package is not installed, so its store page opens.
	public static void openPackageOrInstall(ApplicationPackage package)
	{
		Debug.Log("[IsPackageInstalled] " + package.androidPackage + " is not installed, open store: " + storeUrl(package));
	}

	public static void moveGameToBackground()
	{
		Debug.Log("[IsPackageInstalled] move the game to the background");
	}

	static string storeUrl(ApplicationPackage package)
	{
		return "https://play.google.com/store/apps/details?id=" + package.androidPackage;
	}
}
