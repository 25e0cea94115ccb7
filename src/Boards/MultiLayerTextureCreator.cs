namespace Boards
{
	/// <summary>
	/// Creates the texture of a multi-part layer at a cell, or returns null when the layer is not
	/// the extension's own.
	/// </summary>
	public delegate LayerTexture MultiLayerTextureCreator(Point p, int layerId, MultiLayer layer);
}
