using UnityEngine;

/// <summary>
/// The part of the screen, in pixels, that the game draws its interface in. The engine reports no
/// cut-outs (notch, rounded corners) here, so it is the whole screen.
/// </summary>
public static class SafeAreaScreen
{
	public static Rect safeArea
	{
		get { return new Rect(0f, 0f, Screen.width, Screen.height); }
	}

	public static float width
	{
		get { return safeArea.width; }
	}

	public static float height
	{
		get { return safeArea.height; }
	}
}
