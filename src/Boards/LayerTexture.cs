namespace Boards
{
	/// <summary>
	/// The view of a layer on a cell: the sprite showing it and how many layers deep it is. A
	/// template (no sprite yet) keeps the zone, depth and the function that picks the sprite for a
	/// layer count, so the sprite can be made when the count changes.
	/// </summary>
	public class LayerTexture
	{
		public TableSprite sprite;
		public int layers;

		public int order;
		public DrawZone zone = DrawZone.Default;
		public BasicAnimation.GetSprite spriteFunction;

		public LayerTexture(TableSprite sprite, int layers)
		{
			this.sprite = sprite;
			this.layers = layers;
		}
	}
}
