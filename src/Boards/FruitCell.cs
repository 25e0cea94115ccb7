using System.Collections.Generic;

namespace Boards
{
	/// <summary>
	/// What the view shows on one cell besides the fruit: the texture of each layer, by layer id.
	/// </summary>
	public class FruitCell
	{
		public readonly Dictionary<int, LayerTexture> layerTextures = new Dictionary<int, LayerTexture>();
	}
}
