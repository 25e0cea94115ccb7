/// <summary>
/// Reads one promoted game from JSON, with no serialization back. The description is replaced by
/// the entry for the current language when descriptionLocalized has one, each icon prefers its
/// "_v2" key over the older key, and the package fields come from the nested "package" object.
/// </summary>
public class PromoGame : JSONSupport
{
    public ApplicationPackage package;
    public string title;
    public string description;
    public string smallIcon;
    public string bigIcon;
    public string customId;

    private ApplicationPackage readPackage(JSONObject obj)
    {
        ApplicationPackage article = new ApplicationPackage();
        article.androidPackage = obj.getString("androidPackage");
        article.iosSchema = obj.getString("iosSchema");
        article.iosAppStoreId = obj.getString("iosAppStoreId");
        return article;
    }

    public override void fromJSON(JSONObject obj)
    {
        title = obj.getString("title");
        description = obj.getString("description");
        if (obj.hasKey("descriptionLocalized"))
        {
            JSONObject localizations = obj.getObject("descriptionLocalized");
            string lang = Translation.Instance.language;
            // Without a translation for the language, the plain description stays.
            if (localizations.hasKey(lang))
            {
                description = localizations.getString(lang);
            }
        }

        // Key presence decides, so the older "image" key is read only when "image_v2" is absent.
        if (obj.hasKey("image_v2"))
        {
            smallIcon = obj.getString("image_v2");
        }
        else
        {
            smallIcon = obj.getString("image");
        }
        
        if (obj.hasKey("bigImage_v2"))
        {
            bigIcon = obj.getString("bigImage_v2");
        }
        else
        {
            bigIcon = obj.getString("bigImage");
        }
        
        package = readPackage(obj.getObject("package"));
        customId = obj.getString("customId");
    }
}
