using System;

/// <summary>
/// One line of a dialog authored on an MDialog component: the hero who says it, the hero's mood
/// picture and the text.
/// </summary>
[Serializable]
public class MDialogPhrase
{
	public string heroId;
	public string heroEmoji;
	public string text;
}
