/*
 * Holds the game's fixed identifiers, keys and service addresses, and picks server hosts and paths
 * by build type. In debug builds each host property points at a local server, using the address
 * from LocalServer.getServerUrl or localhost, each on its own port; release builds use the
 * Production constants. Launcher reads the ids and share URL during startup, and LoadGame reads
 * versionData, the analytics keys and the ad key.
 */
using System;

/**
 * Работа с конфигурацией игры.
 */
public class GameConfig
{
    public const string Platform = "android";
    public const string GameId = "zoo-rescue";
    public const string FacebookAppPrefix = "zoo-rescue";

    public const string ProductionApi = "https://zoo-cdn.game.example/m3/zoo/api";
    public const string ProductionEndpoint = "/g/zoogame";
    public const string ProductionNotificationApi = "https://zoo-cdn.game.example/m3/pushserver";
    public const string ProductionNotificationEndpoint = "/g/zoogame";
    public const string ProductionLevelAnalyticsApi = "https://zoo-cdn.game.example/m3/levelanalytics/api";
    public const string ProductionLevelAnalyticsEndpoint = "/g/zoo";

    /// <summary>
    /// Passed to FirstSession.init by Launcher's startup steps.
    /// </summary>
    public const int GameVersionAnalytics = 4;
    public const string FacebookGroupId = "YOUR_FACEBOOK_GROUP_ID";
    public const string InviteImage = "https://cdn-api.game.example/m3/madagascar/web/res/Share/zoorescue.png";
    public const string ShareCaption = "Zoo Rescue";
    public const string ShareImageUrlPrefix = "https://cdn-api.game.example/m3/madagascar/web/res/Share/";

    public const string DevToDev_AppId = "YOUR_DEVTODEV_APP_ID";
    public const string DevToDev_Key = "YOUR_DEVTODEV_SECRET_KEY";

    public const string GooglePlayPublicKey = "YOUR_GOOGLE_PLAY_PUBLIC_KEY";

    public const string StorePrefix = "";

    /// <summary>
    /// Built once, when the class is first initialised, from the Host and ApiPath getters; in a
    /// release build this is ProductionApi followed by ProductionEndpoint.
    /// </summary>
    public readonly static string ApiUrl = Host + ApiPath;

    public readonly static string NotificationApiUrl = NotificationHost + NotificationApiPath;

    public readonly static string LevelAnalyticsApiUrl = LevelAnalyticsHost + LevelAnalyticsApiPath;

    // UnityEngine.Debug.isDebugBuild may be checked only at runtime, not in static initializer

    public static String IronSourceId
    {
        get { return "YOUR_IRONSOURCE_APP_KEY"; }
    }

    public static String Host
    {
        get
        {
            if (UnityEngine.Debug.isDebugBuild)
            {
                // A null address from LocalServer falls back to localhost, and the result is the
                // plain-HTTP form of that host on port 4545.
                var ip = LocalServer.getServerUrl();
                if (ip == null)
                    ip = "localhost";
                return "http://" + ip + ":4545";
            }
            else
            {
                return ProductionApi;
            }
        }
    }

    public static Statistics2.VersionData versionData
    {
        get
        {
            // A new object is built on every read, so the active, install and build versions are
            // fetched fresh each time; the build version is Application.version cut to eight
            // characters by LoadGame.getGameVersion.
            return new Statistics2.VersionData
            {
                analyticsActiveVersion = FirstSession.getActiveVersion(),
                analyticsInstallVersion = FirstSession.getInstallVersion(),
                buildVersion = LoadGame.getGameVersion()
            };
        }
    }

    public static String NotificationHost
    {
        get
        {
            if (UnityEngine.Debug.isDebugBuild)
            {
                var ip = LocalServer.getServerUrl();
                if (ip == null)
                    ip = "localhost";
                return "http://" + ip + ":4848";
            }
            else
            {
                return ProductionNotificationApi;
            }
        }
    }

    public static String LevelAnalyticsHost
    {
        get
        {
            if (UnityEngine.Debug.isDebugBuild)
            {
                var ip = LocalServer.getServerUrl();
                if (ip == null)
                    ip = "localhost";
                return "http://" + ip + ":9001";
            }
            else
            {
                return ProductionLevelAnalyticsApi;
            }
        }
    }

    public static String ApiPath
    {
        get
        {
            if (UnityEngine.Debug.isDebugBuild) {
                return "/g/zoogame";
            }
            else {
                return ProductionEndpoint;
            }
        }
    }

    public static String NotificationApiPath
    {
        get
        {
            // Debug builds use a separate notification path, unlike ApiPath, whose debug value
            // equals ProductionEndpoint.
            return UnityEngine.Debug.isDebugBuild ? "/g/zoogameDebug" : ProductionNotificationEndpoint;
        }
    }

    public static String LevelAnalyticsApiPath
    {
        get
        {
            // The same path is returned in both build types, so only the host differs between
            // debug and release.
            return ProductionLevelAnalyticsEndpoint;
        }
    }

    public static String BackendShareUrl
    {
        get
        {
            return "https://zoo-cdn.game.example/m3/zoo/api/g/zoogame/fbshare/?q=";
        }
    }

    public static String InviteUrl {
        get
        {
            // Appends a fixed query value to the share endpoint; Launcher hands BackendShareUrl
            // itself to FacebookShare at startup.
            return BackendShareUrl + "e30=";
        }
    }

    public static ApplicationPackage PackageId
    {
        get
        {
            // Returns a new package description on every read.
            return new ApplicationPackage
            {
                androidPackage = "zoo.rescue",
                iosAppStoreId = "YOUR_APP_STORE_ID",
            };
        }
    }
}
