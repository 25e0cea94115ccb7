/*
 * Schedules push notifications through the Api by building PushNotification objects from the
 * holder tables and queuing them in a static pending list. Each scheduling call picks named or
 * unnamed content, computes the fire time from pushInfoParams, and replaces any pending
 * notification with the same push id. The queue is sent as one batch only once a device token
 * exists, either right away or when the native token signal fires. The stored user setting gates
 * queuing, and turning it off cancels all notifications through the Api.
 */
using System.Collections.Generic;
using Sources.api.entities;
using UnityEngine;
using UnityEngine.Events;
using PushNotification = Sources.api.entities.PushNotification;

namespace Sources.Managers.PushNotifications {
    public static class PushNotificationsManager {
        private const string SYSTEM_ID_ANDROID = "gp";
        private const string SYSTEM_ID_IPHONE = "ios";
        private const string SYSTEM_ID_FACEBOOK = "fb";
        private const string NOTIFICATIONS_STATE = "st_notifications";

        private static readonly List<string> allPlatforms;

        private static readonly List<PushNotification> pendingNotifications;

        /// <summary>
        /// Runs on first use of the class and subscribes onTokenReceived, so notifications queued
        /// before a token existed are sent as soon as one arrives.
        /// </summary>
        static PushNotificationsManager() {
            allPlatforms = new List<string> {
                SYSTEM_ID_ANDROID,
                SYSTEM_ID_IPHONE,
                SYSTEM_ID_FACEBOOK
            };

            pendingNotifications = new List<PushNotification>();

            UCoreNative.Instance.signalOnTokenReceived.AddListener(onTokenReceived);
        }

        /// <summary>
        /// Task ids 18, 40 and 45 get their own push ids. Any other id, including 0 from default
        /// params, maps to buildingX. Cancellation uses the same mapping, so cancelling an unmapped
        /// task cancels the shared buildingX push.
        /// </summary>
        private static string constructionTaskIdToPushId(int taskId) {
            switch (taskId) {
                case 18: return NotificationsInfoHolder.PUSH_ID_CONSTRUCTION_1;
                case 40: return NotificationsInfoHolder.PUSH_ID_CONSTRUCTION_2;
                case 45: return NotificationsInfoHolder.PUSH_ID_CONSTRUCTION_3;
            }

            return NotificationsInfoHolder.PUSH_ID_CONSTRUCTION_X;
        }

        private static void onTokenReceived() {
            sendAll();
        }

        /// <summary>
        /// Queues every app-launch reminder without sending, then sends them in a single batch.
        /// With no token yet, they stay pending.
        /// </summary>
        public static void scheduleNotificationsOnAppLaunch() {
            Debug.Log("[PushNotifications] scheduleNotificationsOnAppLaunch");

            var all = NotificationsInfoHolder.OnAppLaunchInfo;
            foreach (var pushId in all.Keys) {
                var pushInfo = all[pushId];
                createNotification(pushId, pushInfo, false, mode: PushNotification.NightMode.morning);
            }

            sendAll();
        }

        /// <summary>
        /// Named content is chosen only when the player's dialog name is non-null and the entry has
        /// at least one named variant; an empty name still counts. Otherwise unnamedVariants is
        /// converted without a null check, so every entry must supply it.
        /// </summary>
        private static List<NotificationContent> getNotificationContent(PushInfo pushInfo) {
            var playerName = Api.Instance.currentPlayer.dialogName;
            if (playerName != null && pushInfo.namedVariants != null && pushInfo.namedVariants.Count > 0) {
                return convertToNamed(pushInfo.namedVariants, playerName);
            }

            return convert(pushInfo.unnamedVariants);
        }

        private static void createNotification(string pushId, PushInfo pushInfo,
            bool tryToSendImmediately, PushNotification.NightMode mode) {
            var content = getNotificationContent(pushInfo);

            var notification = new PushNotification(pushId, allPlatforms, content);

            // Example: for day4, fireAt is now plus four days of hours. pushInterval, repeatTimes
            // and repeatDiff go to setSchedule unchanged, along with the night mode.
            var fireAt = TimeUtilsMS.Now + pushInfo.pushInfoParams.interval;
            var repeatInterval = pushInfo.pushInfoParams.pushInterval;
            var repeatStartFromDiff = pushInfo.pushInfoParams.repeatDiff;

            notification.setSchedule(fireAt, pushInfo.pushInfoParams.repeatTimes, repeatInterval, repeatStartFromDiff,
                mode);

            schedule(notification, tryToSendImmediately);
        }

        private static List<NotificationContent> convert(List<VariantInfo> variants) {
            var ret = new List<NotificationContent>();
            foreach (var variantInfo in variants) {
                ret.Add(variantInfo.assembleContent());
            }

            return ret;
        }

        private static List<NotificationContent> convertToNamed(List<VariantInfo> variants, string name) {
            var ret = new List<NotificationContent>();
            foreach (var variantInfo in variants) {
                ret.Add(variantInfo.assembleContent(name));
            }

            return ret;
        }

        public static void scheduleConstructionNotification(PushInfo.PushInfoParams infoParams) {
            Debug.Log("[PushNotifications] scheduleConstructionNotification");

            var all = NotificationsInfoHolder.ConstructionInfo;
            var pushId = constructionTaskIdToPushId(infoParams.taskId);
            var pushInfo = all[pushId];
            // Writes the caller's params into the shared PushInfo of the holder table, so that
            // object keeps them until the next call for any construction id that maps to the same
            // entry.
            pushInfo.pushInfoParams = infoParams;

            createNotification(pushId, pushInfo, true, mode: PushNotification.NightMode.morning);
        }

        public static void cancelConstructionPushNotification(int taskId) {
            var pushId = constructionTaskIdToPushId(taskId);
            cancelNotification(pushId);
        }

        public static void scheduleFullLivesNotification(
            PushInfo.PushInfoParams infoParams) {
            Debug.Log("[PushNotifications] scheduleFullLivesNotification");

            var all = NotificationsInfoHolder.FullLivesInfo;
            var pushInfo = all[NotificationsInfoHolder.PUSH_ID_FULL_LIVES];
            pushInfo.pushInfoParams = infoParams;

            createNotification(NotificationsInfoHolder.PUSH_ID_FULL_LIVES, pushInfo, true,
                mode: PushNotification.NightMode.morning);
        }

        public static void scheduleUnlimitedLivesNotification(
            PushInfo.PushInfoParams infoParams) {
            Debug.Log("[PushNotifications] scheduleUnlimitedLivesNotification");

            var all = NotificationsInfoHolder.UnlimitedLivesInfo;
            var pushInfo = all[NotificationsInfoHolder.PUSH_ID_UNLIMITED_LIVES];
            pushInfo.pushInfoParams = infoParams;

            createNotification(NotificationsInfoHolder.PUSH_ID_UNLIMITED_LIVES, pushInfo, true,
                mode: PushNotification.NightMode.cancel);
        }

        public static void cancelNotification(string pushId) {
            Api.Instance.cancelNotification(pushId, success => { });
        }

        public static void cancelAllNotifications() {
            Api.Instance.cancelNotifications(success => { });
        }


        /// <summary>
        /// Reads the old state before writing, so the analytics event is logged only on a real
        /// change. Disabling cancels every notification through the Api, while enabling schedules
        /// nothing by itself.
        /// </summary>
        public static void setPushNotificationsEnabled(bool isEnabled) {
            var wasPushNotificationsEnabled = isPushNotificationsEnabled();
            KeyValue.writeInt(NOTIFICATIONS_STATE, isEnabled ? 1 : 0);

            if (!isEnabled) {
                cancelAllNotifications();
            }

            if (wasPushNotificationsEnabled != isPushNotificationsEnabled()) {
                AnalyticsManager.Instance.logPushNotificationsSetEnabled(isPushNotificationsEnabled());
            }
        }

        /**
     * User option whether to show push notifications at all
     */
        public static bool isPushNotificationsEnabled() {
            // A missing value reads as 1, so notifications count as enabled until the user turns
            // them off.
            return KeyValue.readInt(NOTIFICATIONS_STATE, 1) == 1;
        }

        /**
         * Whether we can show push notifications for user.
         */
        public static bool isPushNotificationsPermissionsSetUp() {
            var token = UCoreNative.Instance.getPushNotificationToken();
            // Needs both the permission flag and a non-empty device token. The token check matches
            // the one sendAll applies before sending.
            return PushPermissionRoute.hasPermissions && !string.IsNullOrEmpty(token);
        }

        public static bool isPushNotificationsEnabledAndReady() {
            return isPushNotificationsEnabled() && isPushNotificationsPermissionsSetUp();
        }

        public static void scheduleDailyBonusNotification() {
            Debug.Log("[PushNotifications] scheduleDailyBonusNotification");

            var all = NotificationsInfoHolder.DailyBonusInfo;
            var pushInfo = all[NotificationsInfoHolder.PUSH_ID_DAILY_BONUS];

            createNotification(NotificationsInfoHolder.PUSH_ID_DAILY_BONUS, pushInfo, true,
                PushNotification.NightMode.deliver);
        }

        /// <summary>
        /// Drops the notification when the user setting is off. Otherwise a pending notification
        /// with the same pushTypeId is removed first, which keeps at most one per id, and the new
        /// one is appended. With tryToSendImmediately false, it waits for a later sendAll.
        /// </summary>
        private static void schedule(PushNotification notification, bool tryToSendImmediately = true) {
            if (!isPushNotificationsEnabled()) {
                return;
            }

            var prevPushNotificationFound = -1;
            for (var i = 0; i < pendingNotifications.Count; ++i) {
                if (pendingNotifications[i].pushTypeId == notification.pushTypeId) {
                    prevPushNotificationFound = i;
                    break;
                }
            }

            if (prevPushNotificationFound >= 0) {
                pendingNotifications.RemoveAt(prevPushNotificationFound);
            }

            pendingNotifications.Add(notification);


            if (tryToSendImmediately) {
                sendAll();
            }
        }

        private static void sendAll() {
            // Without a token, or with nothing queued, the queue is left untouched for the next
            // attempt. The list is copied and cleared before the Api call, so notifications queued
            // during the request start a new batch. The callback only logs the result, and a
            // failed batch is not requeued.
            var deviceToken = UCoreNative.Instance.getPushNotificationToken();
            if (string.IsNullOrEmpty(deviceToken) || pendingNotifications.Count == 0) {
                return;
            }

            var pendingNotifics = new List<PushNotification>(pendingNotifications);
            pendingNotifications.Clear();

            Debug.Log("[PushNotifications] start Schedule Push Notifications count=" + pendingNotifics.Count);

            Api.Instance.scheduleNotifications(pendingNotifics, success => {
                Debug.Log("[PushNotifications] Schedule Push Notifications callback success=" + success);
            });
        }
    }
}
