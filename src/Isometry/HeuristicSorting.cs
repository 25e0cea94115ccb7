using UnityEngine;

namespace Isometry
{
	/// <summary>
	/// Draw order of map objects from one point of each object's iso box: the sorting anchor, given
	/// as a fraction of the box size (0.5, 0, 0.5 is the middle of the footprint). The depth of that
	/// point is the object's z, so an object whose anchor lies farther from the camera is drawn
	/// behind.
	/// </summary>
	public static class HeuristicSorting
	{
		/// <summary>
		/// Sorting orders step once per 1/100 of a depth unit.
		/// </summary>
		private const float OrderPerUnit = 100f;

		public static float getZCoordinate(Vector3 sortingAnchor, Vector3 size, Vector3 position)
		{
			Vector3 anchor = position + Vector3.Scale(sortingAnchor, size);
			return Isometric.IsoToScreen(anchor).z;
		}

		/// <summary>
		/// Renderer order for a depth: nearer (smaller z) gets the higher order and is drawn on top.
		/// </summary>
		public static int getSortingOrder(float z)
		{
			return -Mathf.RoundToInt(z * OrderPerUnit);
		}
	}
}
