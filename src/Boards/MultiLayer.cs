using System.Collections.Generic;

namespace Boards
{
	/// <summary>
	/// A layer made of several stacked parts on one cell (a value per part, bottom first), where a
	/// plain layer keeps only a count. Cell.activeMultiLayers holds them by layer id.
	/// </summary>
	public class MultiLayer
	{
		public readonly List<int> parts = new List<int>();
	}
}
