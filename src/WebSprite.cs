using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A sprite whose picture comes from a URL (a friend's photo, a promoted game's icon). Nothing is
/// downloaded or drawn here: the sprite holds its URL, and preloadImage notes the URLs asked for
/// ahead of use.
/// </summary>
public class WebSprite : MonoBehaviour
{
	static readonly HashSet<string> preloaded = new HashSet<string>();

	public string spriteUrl;

	public static void preloadImage(string url)
	{
		if (!string.IsNullOrEmpty(url)) preloaded.Add(url);
	}
}
