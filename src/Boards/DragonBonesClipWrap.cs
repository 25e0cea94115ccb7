namespace Boards
{
	/// <summary>
	/// A DragonBones clip as a fruit animation hands it to the board view.
	/// </summary>
	public class DragonBonesClipWrap
	{
		public DragonBonesClip clip;
	}
}
