/*
 * Level id plus version string that converts to and from a JSON object under the keys "level" and
 * "version", so toJSON output reads back through fromJSON.
 */
using System;
using Sources.Managers;

namespace Sources.common.analytics.Levels
{
    public class LevelVariantId : JSONSupport
    {
        public int levelId;
        public String version;

        public LevelVariantId()
        {

        }

        public override JSONObject toJSON()
        {
            JSONObject obj = new JSONObject();
            obj.set("level", levelId);
            obj.set("version", version);
            return obj;
        }

        public override void fromJSON(JSONObject obj)
        {
            levelId = obj.getInt("level");
            version = obj.getString("version");
        }


    }
}
