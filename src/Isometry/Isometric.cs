using UnityEngine;

namespace Isometry
{
	/// <summary>
	/// The map's isometric projection. Iso space has y up and the ground on x/z; the camera looks
	/// along +x+z (yaw 45 degrees) and down by IsoAngle. Screen space is the camera's frame: x to the
	/// right, y up the screen, z the depth away from the camera (bigger is farther), so the two
	/// spaces differ by a rotation and each converts back exactly.
	/// </summary>
	public static class Isometric
	{
		/// <summary>
		/// Downward tilt of the camera in degrees; 30 gives the 2:1 diamond of the ground tiles.
		/// </summary>
		public const float IsoAngle = 30f;

		private const float InvSqrt2 = 0.70710678f;
		private static readonly float sin = Mathf.Sin(IsoAngle * Mathf.Deg2Rad);
		private static readonly float cos = Mathf.Cos(IsoAngle * Mathf.Deg2Rad);

		/// <summary>
		/// Example: iso (1, 0, 1) lies straight up the screen at (0, 0.707, 1.225).
		/// </summary>
		public static Vector3 IsoToScreen(this Vector3 iso)
		{
			float across = (iso.x - iso.z) * InvSqrt2;
			float along = (iso.x + iso.z) * InvSqrt2;
			return new Vector3(across, along * sin + iso.y * cos, along * cos - iso.y * sin);
		}

		/// <summary>
		/// Inverse of IsoToScreen; the screen z (depth) picks the point on the view ray.
		/// </summary>
		public static Vector3 ScreenToIso(Vector3 screen)
		{
			float along = screen.y * sin + screen.z * cos;
			float height = screen.y * cos - screen.z * sin;
			return new Vector3((screen.x + along) * InvSqrt2, height, (along - screen.x) * InvSqrt2);
		}
	}
}
