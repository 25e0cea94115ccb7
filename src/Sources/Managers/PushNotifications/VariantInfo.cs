/*
 * Holds one text variant of a push and turns it into NotificationContent. The parameterless
 * assembleContent translates title and text. The overload with a name also passes it under the key
 * name, which fills the {name} placeholder. A null title or text stays null instead of being
 * translated.
 */
using Sources.api.entities;

namespace Sources.Managers.PushNotifications
{
	public class VariantInfo
	{
		public string variantId;

		public string title;

		public string text;

		public VariantInfo()
		{
		}

		public NotificationContent assembleContent()
		{
			return new NotificationContent(variantId, translate(title), translate(text));
		}

		private static string translate(string value)
		{
			if (value == null)
			{
				return null;
			}
			return Translation._(value);
		}

		public NotificationContent assembleContent(string name)
		{
			return new NotificationContent(variantId, translateAndInsertName(name, title), translateAndInsertName(name, text));
		}

		private static string translateAndInsertName(string playerName, string value)
		{
			if (value == null)
			{
				return null;
			}
			return Translation._(value, new System.Collections.Generic.Dictionary<string, string>
			{
				{ "name", playerName }
			});
		}
	}
}
