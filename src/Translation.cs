using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Holds the game's language and the texts for it. The language is the one the player saved, or
/// else the system's, each mapped onto a supported language: directly, through a synonym (e.g. uk
/// to ru), or through its base language (en_US to en); the default language covers the rest.
/// Texts are read from the TextAsset "translations/&lt;language&gt;" (a JSON object from key to
/// text); a key without a text stands for itself.
/// </summary>
public class Translation
{
	private const string LANGUAGE_KEY = "translation.language";
	private const string TEXTS_PATH = "translations/";

	private static Translation _instance;

	public static Translation Instance
	{
		get
		{
			if (_instance == null)
				_instance = new Translation();
			return _instance;
		}
	}

	public string defaultLanguage = "en";

	private string _language;
	private readonly List<string> _supported = new List<string>();
	private readonly Dictionary<string, string> _synonyms = new Dictionary<string, string>();
	private readonly Dictionary<string, string> _texts = new Dictionary<string, string>();

	/// <summary>
	/// The language in use; the default one until init has run.
	/// </summary>
	public string language
	{
		get { return _language ?? defaultLanguage; }
	}

	public void setSupportedLanguages(List<string> languages)
	{
		_supported.Clear();
		_supported.AddRange(languages);
	}

	public void setLanguageSynonims(Dictionary<string, string> synonyms)
	{
		_synonyms.Clear();
		foreach (KeyValuePair<string, string> pair in synonyms)
			_synonyms[pair.Key] = pair.Value;
	}

	public void init()
	{
		string saved = KeyValue.readString(LANGUAGE_KEY, string.Empty);
		_language = findSupported(saved) ?? findSupported(CultureInfo.CurrentUICulture.Name) ?? defaultLanguage;
		loadTexts();
	}

	/// <summary>
	/// Maps a language code such as "zh-TW", "en_US" or "uk" onto a supported language, or null.
	/// </summary>
	private string findSupported(string code)
	{
		if (string.IsNullOrEmpty(code))
			return null;
		code = code.Replace('-', '_');

		string found = supportedOrSynonym(code);
		if (found != null)
			return found;

		int separator = code.IndexOf('_');
		return separator > 0 ? supportedOrSynonym(code.Substring(0, separator)) : null;
	}

	private string supportedOrSynonym(string code)
	{
		foreach (string supported in _supported)
		{
			if (string.Equals(supported, code, System.StringComparison.OrdinalIgnoreCase))
				return supported;
		}
		foreach (KeyValuePair<string, string> pair in _synonyms)
		{
			if (string.Equals(pair.Key, code, System.StringComparison.OrdinalIgnoreCase))
				return pair.Value;
		}
		return null;
	}

	private void loadTexts()
	{
		_texts.Clear();
		TextAsset asset = Resources.Load<TextAsset>(TEXTS_PATH + language);
		if (asset == null)
			return;

		JSONObject obj = new JSONObject(asset.text);
		foreach (string key in obj.Keys)
			_texts[key] = obj.getString(key);
	}

	private string getText(string key)
	{
		string text;
		if (key != null && _texts.TryGetValue(key, out text) && !string.IsNullOrEmpty(text))
			return text;
		return key;
	}

	/// <summary>
	/// Kept for the next init; resetLanguage applies it.
	/// </summary>
	public static void saveLanguage(string language)
	{
		KeyValue.writeString(LANGUAGE_KEY, language);
	}

	public static void resetLanguage()
	{
		Instance.init();
	}

	/// <summary>
	/// The text for the key in the current language, with each "{name}" replaced by args[name].
	/// </summary>
	public static string _(string myformat, Dictionary<string, string> args = null)
	{
		string text = Instance.getText(myformat);
		if (text != null && args != null)
		{
			foreach (KeyValuePair<string, string> pair in args)
				text = text.Replace("{" + pair.Key + "}", pair.Value);
		}
		return text;
	}
}
