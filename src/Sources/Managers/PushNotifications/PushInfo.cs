/*
 * Describes one push type: untranslated unnamed and named text variants plus PushInfoParams
 * timing, which defaults to a fresh instance with every field zero.
 */
using System.Collections.Generic;

namespace Sources.Managers.PushNotifications {
    public class PushInfo {
        public List<VariantInfo> unnamedVariants;
        public List<VariantInfo> namedVariants;
        public PushInfoParams pushInfoParams = new PushInfoParams();

        public class PushInfoParams {
            public long interval;
            public long pushInterval;
            public int repeatTimes;
            public long repeatDiff;
            public int taskId;
        }
    }
}
