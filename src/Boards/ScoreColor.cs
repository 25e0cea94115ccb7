using UnityEngine;

namespace Boards
{
	/// <summary>
	/// Colours of the score text that flies up from a detonated fruit: the fill and the outline.
	/// </summary>
	[System.Serializable]
	public class ScoreColor
	{
		public Color color = Color.white;
		public Color effectColor = Color.black;
	}
}
