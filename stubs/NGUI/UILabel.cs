// Stand-in for NGUI's UILabel: a widget that holds its text and font size and estimates the printed size; draws nothing.
using UnityEngine;

public class UILabel : UIWidget
{
	string mText = "";
	int mFontSize = 16;

	public string text
	{
		get { return mText; }
		set
		{
			string val = value ?? "";
			if (mText == val) return;
			mText = val;
			MarkAsChanged();
		}
	}

	// No font is loaded, so each character counts as half the font size wide and each line as one font size tall.
	public Vector2 printedSize
	{
		get
		{
			if (string.IsNullOrEmpty(mText)) return new Vector2(0f, 0f);
			string[] lines = mText.Split('\n');
			int longest = 0;
			foreach (string line in lines)
			{
				if (line.Length > longest) longest = line.Length;
			}
			return new Vector2(longest * mFontSize * 0.5f, lines.Length * mFontSize);
		}
	}
}
