/*
 * Extends IsoTransform so that setting Rotation also turns an optional child transform about its
 * local Y axis, while onStart tilts this object's own local rotation to the isometric angles.
 */
using Isometry;
using UnityEngine;

public class IsoTransform3D : IsoTransform
{
	public Transform rotateTransform;

	public override float Rotation
	{
		get { return base.Rotation;}
		set
		{
			base.Rotation = value;
			if (rotateTransform != null)
			{
				Quaternion r = rotateTransform.localRotation;
				Vector3 euler = r.eulerAngles;
				euler.y = _rotation;
				r.eulerAngles = euler;
				rotateTransform.localRotation = r;
			}
		}
	}

	protected override void onStart()
	{
		var r = transform.localRotation;
		r.eulerAngles = new Vector3(-Isometric.IsoAngle, -45.0f, Isometric.IsoAngle);
		transform.localRotation = r;
	}
}
