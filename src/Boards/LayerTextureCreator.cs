namespace Boards
{
	/// <summary>
	/// Creates the texture of layer layerId, layers deep, at a cell (initial: while the board is
	/// first built), or returns null when the layer is not the extension's own.
	/// </summary>
	public delegate LayerTexture LayerTextureCreator(Point p, int layerId, int layers, bool initial);
}
