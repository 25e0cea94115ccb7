/// <summary>
/// How a game is found on each store: the Android package name, the App Store id and the iOS URL
/// scheme that opens it when installed.
/// </summary>
public class ApplicationPackage
{
	public string androidPackage;
	public string iosAppStoreId;
	public string iosSchema;
}
