/*
 * Static tables of push notification texts and timing, keyed by push id, which
 * PushNotificationsManager reads when it schedules a notification. Each PushInfo holds unnamed
 * variants. Some ids also have named variants with a {name} placeholder, which are preferred when
 * the player has a dialog name. The app-launch reminders carry their own timing in pushInfoParams,
 * and the daily bonus only an interval. The construction, full-lives and unlimited-lives entries
 * get their timing from the manager, which overwrites pushInfoParams on the shared PushInfo object
 * at each scheduling call. Texts are stored untranslated and are translated by VariantInfo when
 * content is assembled.
 */
using System.Collections.Generic;

namespace Sources.Managers.PushNotifications {
    /// <summary>
    /// Internal and static, so only code in this assembly reads these tables. The dictionaries are
    /// built once in static initializers, and their PushInfo objects are class instances, so
    /// changes the manager makes to an entry persist in the table.
    /// </summary>
    internal static class NotificationsInfoHolder {
        /// <summary>
        /// For deferring push notification information after APNs token is received.
        /// </summary>
        public const int WAIT_AFTER_READY_DEFAULT_TIME = (int) TimeUtilsMS.MILLIS_IN_MINUTE*5;
        
        /// <summary>
        /// Only the day1 id is public. The other three reminder ids are private and are reached
        /// from outside only by iterating OnAppLaunchInfo, as scheduleNotificationsOnAppLaunch
        /// does.
        /// </summary>
        public const string PUSH_ID_PLANNED_REMINDER_1  = "day1";
        private const string PUSH_ID_PLANNED_REMINDER_4  = "day4";
        private const string PUSH_ID_PLANNED_REMINDER_10 = "day10";
        private const string PUSH_ID_PLANNED_REMINDER_30 = "day30";

        /// <summary>
        /// Returns its argument unchanged, so every text wrapped in it is stored as written.
        /// Translation happens later in VariantInfo through Translation._, which receives these
        /// same strings.
        /// </summary>
        private static string _(string value) {
            return value;
        }

        /// <summary>
        /// Reminders queued together at each app launch, one per key. For each one,
        /// createNotification sets the first fire time to now plus interval and hands pushInterval,
        /// repeatTimes and repeatDiff to PushNotification.setSchedule. For day1 these are 24 hours
        /// for the first fire, 24 hours as pushInterval, 2 repeats and a 3-hour repeatDiff, each
        /// counted in units of TimeUtilsMS.MILLIS_IN_HOUR.
        /// </summary>
        public static readonly Dictionary<string, PushInfo> OnAppLaunchInfo = new Dictionary<string, PushInfo> {
            {PUSH_ID_PLANNED_REMINDER_1, new PushInfo {
                unnamedVariants = new List<VariantInfo>() {
                    new VariantInfo() {
                        // Unnamed variants are used when the player has no dialog name. Titles are
                        // optional, and a variant that omits one yields a null title after
                        // assembly.
                        variantId = "v1",
                        title = _("Robert is lost without you!"),
                        text = _("Can you help him? 🏡")
                    },
                    new VariantInfo() {
                        variantId = "v2",
                        title = _("Robert needs your help."),
                        text = _("Rescue zoo animals. 🐘🐾")
                    },
                    new VariantInfo() {
                        variantId = "v3",
                        text = _("Build the zoo with Robert! 🐇🐒")
                    },
                    new VariantInfo() {
                        variantId = "v4",
                        text = _("🐘 Have you seen the elephant today? Looks like she escaped from the zoo!🐾")
                    },
                },
                namedVariants = new List<VariantInfo>() {
                    new VariantInfo() {
                        // Named variants use a {name} placeholder, filled with the player's dialog
                        // name through VariantInfo.assembleContent(string). Their ids carry a -per
                        // suffix, so they never collide with the unnamed v1, v2 and so on.
                        variantId = "v1-per",
                        title = _("{name}, Robert is lost without you!"),
                        text = _("Can you help him? 🏡")
                    },
                    new VariantInfo() {
                        variantId = "v2-per",
                        text = _("{name}, the zoo needs your help!🐘🐾")
                    },
                    new VariantInfo() {
                        variantId = "v3-per",
                        text = _("{name}, have you seen the elephant today? Looks like she escaped from the zoo!🐾")
                    },
                },
                pushInfoParams = new PushInfo.PushInfoParams {
                    interval = (int) (TimeUtilsMS.MILLIS_IN_HOUR * 24),
                    pushInterval = (int) (TimeUtilsMS.MILLIS_IN_HOUR * 24),
                    repeatTimes = 2,
                    repeatDiff = TimeUtilsMS.MILLIS_IN_HOUR * 3
                }
            }},
            {PUSH_ID_PLANNED_REMINDER_4, new PushInfo {
                unnamedVariants = new List<VariantInfo>() {
                    new VariantInfo() {
                        // Day4 sets its first fire at four days after launch, 24 times 4 hours. It
                        // then passes a two-day pushInterval, two repeats and a 3-hour repeatDiff.
                        variantId = "v1",
                        text = _("Robert and his animals are waiting for you in the zoo! 🦏🐧🐢")
                    },
                    new VariantInfo() {
                        variantId = "v2",
                        title = _("🐒🐘Continue your Zoo adventure today!"),
                        text = _("Rescue zoo animals. 🐘🐾")
                    },
                },
                namedVariants = new List<VariantInfo>() {
                    new VariantInfo() {
                        variantId = "v1-per",
                        text = _("Hi, {name}! Robert and his animals are waiting for you in the zoo! 🦏🐧🐢")
                    },
                    new VariantInfo() {
                        variantId = "v2-per",
                        text = _("{name}, it's time to continue your Zoo adventure! 🐒🐘")
                    }
                },
                pushInfoParams = new PushInfo.PushInfoParams {
                    interval = (int) (TimeUtilsMS.MILLIS_IN_HOUR * 24 * 4),
                    pushInterval = (int) (TimeUtilsMS.MILLIS_IN_HOUR * 24 * 2),    
                    repeatTimes = 2,
                    repeatDiff = TimeUtilsMS.MILLIS_IN_HOUR * 3,
                }
            }},
            {PUSH_ID_PLANNED_REMINDER_10, new PushInfo {
                unnamedVariants = new List<VariantInfo>() {
                    new VariantInfo() {
                        // Day10 starts ten days out with a four-day pushInterval and four repeats,
                        // so setSchedule receives a longer repeat run than for day1 and day4.
                        variantId = "v1",
                        text = _("We can build the best Zoo 🏫 together! Let's play now 🙂! Robert.")
                    },
                    new VariantInfo() {
                        variantId = "v2",
                        title = _("It is time for the fun break. 🐘🐒"),
                        text = _("Visit your zoo. Robert")
                    },
                    new VariantInfo() {
                        variantId = "v3",
                        text = _("The lion, elephant, zebra and other animals need your help.🐘🦁 Robert.")
                    },
                },
                namedVariants = new List<VariantInfo>() {
                    new VariantInfo() {
                        // Only two named variants exist against three unnamed ones, so a player
                        // with a dialog name is offered fewer texts for this reminder.
                        variantId = "v1-per",
                        text = _("Hi, {name}! 👋 We can build the best Zoo 🏫 together! Let's play now 🙂! Robert.")
                    },
                    new VariantInfo() {
                        variantId = "v2-per",
                        title = _("{name}, it's time for the fun break! 🐘🐒"),
                        text = _("Visit your zoo. Robert")
                    }
                },
                pushInfoParams = new PushInfo.PushInfoParams {
                    interval = (int) (TimeUtilsMS.MILLIS_IN_HOUR * 24 * 10),
                    pushInterval = (int) (TimeUtilsMS.MILLIS_IN_HOUR * 24 * 4),    
                    repeatTimes = 4,
                    repeatDiff = TimeUtilsMS.MILLIS_IN_HOUR * 3,
                }
            }},
            {PUSH_ID_PLANNED_REMINDER_30, new PushInfo {
                unnamedVariants = new List<VariantInfo>() {
                    new VariantInfo() {
                        // Day30 computes its interval from TimeUtilsMS.MILLIS_IN_DAY and keeps it
                        // as a long. The shorter reminders instead cast their products to int
                        // before storing them in the long field. This entry has the largest
                        // repeatTimes, 16, with the same four-day pushInterval as day10.
                        variantId = "v1",
                        text = _("The animals 🐘 are sad and hungry 😥. The Zoo 🐾 needs your attention. Robert.")
                    },
                    new VariantInfo() {
                        variantId = "v2",
                        text = _("We can build the best Zoo 🏫 together! Let's play now 🙂! Robert.")
                    },
                },
                namedVariants = new List<VariantInfo>() {
                    new VariantInfo() {
                        variantId = "v1-per",
                        text = _("{name}! The animals 🐘 are sad and hungry 😥. The Zoo 🐾 needs your attention. Robert.")
                    },
                    new VariantInfo() {
                        variantId = "v2-per",
                        text = _("{name}, we can build the best Zoo 🏫 together! Let's play now 🙂! Robert.")
                    }
                },
                pushInfoParams = new PushInfo.PushInfoParams {
                    interval = TimeUtilsMS.MILLIS_IN_DAY * 30,
                    pushInterval = (int) (TimeUtilsMS.MILLIS_IN_HOUR * 24 * 4),    
                    repeatTimes = 16,
                    repeatDiff = TimeUtilsMS.MILLIS_IN_HOUR * 3,
                }
            }},
        };
        
        
        /// <summary>
        /// Push ids for construction tasks. constructionTaskIdToPushId maps task ids 18, 40 and 45
        /// to the first three and every other task id to buildingX. All remaining tasks therefore
        /// share one id, and a newer schedule replaces an older pending one.
        /// </summary>
        public const string PUSH_ID_CONSTRUCTION_1 = "building1";
        public const string PUSH_ID_CONSTRUCTION_2 = "building2";
        public const string PUSH_ID_CONSTRUCTION_3 = "building3";
        public const string PUSH_ID_CONSTRUCTION_X = "buildingX";

        /// <summary>
        /// Construction entries carry only unnamed variants and no timing of their own.
        /// scheduleConstructionNotification overwrites pushInfoParams with the caller's params,
        /// whose interval then sets the fire time. Until that happens, the default PushInfoParams
        /// holds zeros.
        /// </summary>
        public static readonly Dictionary<string, PushInfo> ConstructionInfo = new Dictionary<string, PushInfo> {
            {PUSH_ID_CONSTRUCTION_1, new PushInfo {
                unnamedVariants = new List<VariantInfo>() {
                    new VariantInfo() {
                        // A single variant, so the content list built for building1 has exactly
                        // one entry. The same holds for building2 and building3.
                        variantId = "v1",
                        text = _("⛲The fountain is ready! Let's check it.")
                    }
                }
            }},
            {PUSH_ID_CONSTRUCTION_2, new PushInfo {
                unnamedVariants = new List<VariantInfo>() {
                    new VariantInfo() {
                        variantId = "v1",
                        text = _("🏡 Pipes are ready. Let's continue the waterfall construction.")
                    }
                }
            }},
            {PUSH_ID_CONSTRUCTION_3, new PushInfo {
                unnamedVariants = new List<VariantInfo>() {
                    new VariantInfo() {
                        variantId = "v1",
                        text = _("🎉Have you seen the new track? It is ready now!")
                    }
                }
            }},
            {PUSH_ID_CONSTRUCTION_X, new PushInfo {
                unnamedVariants = new List<VariantInfo>() {
                    new VariantInfo() {
                        // BuildingX offers two generic texts because it covers every construction
                        // task id without its own entry.
                        variantId = "v1",
                        text = _("The construction process is done. ⚙ Check the zoo!🏡")
                    },
                    new VariantInfo() {
                        variantId = "v2",
                        text = _("The construction is done.✨ Visit your zoo.")
                    },
                }
            }},
        };

        /// <summary>
        /// Single-key table for the full-lives push. scheduleFullLivesNotification looks it up by
        /// this id and replaces its pushInfoParams before scheduling, with NightMode.morning.
        /// </summary>
        public const string PUSH_ID_FULL_LIVES = "lives";

        public static readonly Dictionary<string, PushInfo> FullLivesInfo = new Dictionary<string, PushInfo> {
            {PUSH_ID_FULL_LIVES, new PushInfo {
                unnamedVariants = new List<VariantInfo>() {
                    new VariantInfo() {
                        variantId = "v1",
                        text = _("💖 Your lives have been restored. It's time to play📱")
                    },
                    new VariantInfo() {
                        variantId = "v2",
                        text = _("💞All lives refilled! Let's play!")
                    },
                    new VariantInfo() {
                        variantId = "v3",
                        text = _("Your lives are refilled.❤\uFE0F Your Zoo 🐘🐾 is waiting for you! Robert.")
                    },
                },
                namedVariants = new List<VariantInfo>() {
                    new VariantInfo() {
                        // A named title can be just the name, leaving the whole message in text.
                        // Here v1-per and v1 share the same text and differ only in the title.
                        variantId = "v1-per",
                        title = _("{name}!"),
                        text = _("💖 Your lives have been restored. It's time to play📱")
                    },
                    new VariantInfo() {
                        variantId = "v2-per",
                        text = _("{name}! 💞All lives refilled! Let's play!")
                    },
                    new VariantInfo() {
                        variantId = "v3-per",
                        title = _("{name}, your lives are refilled."),
                        text = _("❤\uFE0F Your Zoo 🐘🐾 is waiting for you! Robert.")
                    },
                }
            }}
        };

        /// <summary>
        /// The unlimited-lives push is scheduled with NightMode.cancel, unlike the morning mode of
        /// the construction and full-lives pushes.
        /// </summary>
        public const string PUSH_ID_UNLIMITED_LIVES = "unlimLives";
        /// <summary>
        /// Both thresholds equal one TimeUtilsMS.MILLIS_IN_HOUR, the same span the v1 text below
        /// mentions.
        /// </summary>
        public const long UNLIM_LIVES_REMAIN_CANCEL = TimeUtilsMS.MILLIS_IN_HOUR;
        public const long UNLIM_LIVES_REMAIN_PUSH = TimeUtilsMS.MILLIS_IN_HOUR;

        /// <summary>
        /// Unnamed variants only, so getNotificationContent always falls back to these three texts
        /// whatever the player's name.
        /// </summary>
        public static readonly Dictionary<string, PushInfo> UnlimitedLivesInfo = new Dictionary<string, PushInfo> {
            {PUSH_ID_UNLIMITED_LIVES, new PushInfo {
                unnamedVariants = new List<VariantInfo>() {
                    new VariantInfo() {
                        variantId = "v1",
                        text = _("Your unlimited lives are going to expire in an hour.⏳ Go play!")
                    },
                    new VariantInfo() {
                        variantId = "v2",
                        text = _("You still have unlimited lives.⏰ Use them to win more levels.🎉")
                    },
                    new VariantInfo() {
                        variantId = "v3",
                        text = _("Use your unlimited lives to rebuild the zoo.🏡🐒 Robert.")
                    },
                }
            }}
        };

        /// <summary>
        /// Unlike the construction and lives pushes, the daily bonus is scheduled with its stored
        /// params unchanged, and it is the only one using NightMode.deliver.
        /// </summary>
        public const string PUSH_ID_DAILY_BONUS = "dailyBonus";
        /// <summary>
        /// 24 + 1 units of TimeUtilsMS.MILLIS_IN_HOUR, that is 25 hours, one hour more than a day.
        /// </summary>
        public const long DAILY_BONUS_USAGE_INTERVAL = TimeUtilsMS.MILLIS_IN_HOUR * (24 + 1);

        /// <summary>
        /// Only interval is set. createNotification therefore computes now plus 25 hours and passes
        /// the field defaults of zero for pushInterval, repeatTimes and repeatDiff.
        /// </summary>
        public static readonly Dictionary<string, PushInfo> DailyBonusInfo = new Dictionary<string, PushInfo> {
            {PUSH_ID_DAILY_BONUS, new PushInfo {
                unnamedVariants = new List<VariantInfo>() {
                    new VariantInfo() {
                        // Four unnamed and four named variants, paired by number, so v1 and v1-per
                        // carry the same message without and with the name.
                        variantId = "v1",
                        text = _("🎁 Start your day with a bonus. Your daily reward is waiting for you!")
                    },
                    new VariantInfo() {
                        variantId = "v2",
                        text = _("Come back to get free rewards!🎉 Robert.")
                    },
                    new VariantInfo() {
                        variantId = "v3",
                        text = _("The Zoo 🐾 misses you. I have prepared a gift for you 🎁. Robert!")
                    },
                    new VariantInfo() {
                        variantId = "v4",
                        text = _("Stuck on a level? Don't forget to collect daily bonus to win the level.🎁")
                    }
                },
                namedVariants = new List<VariantInfo>() {
                    new VariantInfo() {
                        // Named variants may move part of the message into the title so the name
                        // leads it. The text then holds the remainder.
                        variantId = "v1-per",
                        title = _("{name}, start your day with a bonus!"),
                        text = _("🎁 Your daily reward is waiting for you!")
                    },
                    new VariantInfo() {
                        variantId = "v2-per",
                        text = _("{name}! Come back to get free rewards!🎉 Robert.")
                    },
                    new VariantInfo() {
                        variantId = "v3-per",
                        title = _("{name}, the Zoo 🐾 misses you."),
                        text = _("I have prepared a gift for you 🎁. Robert!")
                    },
                    new VariantInfo() {
                        variantId = "v4-per",
                        text = _("{name}, stuck on a level? Don't forget to collect daily bonus to win the level.🎁")
                    }
                },
                pushInfoParams = new PushInfo.PushInfoParams {
                    interval = DAILY_BONUS_USAGE_INTERVAL
                }
            }},
        };
    }
}
