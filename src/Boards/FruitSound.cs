using UnityEngine;

namespace Boards
{
	/// <summary>
	/// An extension's sound for a fruit, or null when the fruit is not its own.
	/// </summary>
	public delegate AudioClip FruitSound(Fruit fruit);
}
