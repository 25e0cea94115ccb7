// Stand-in for the DragonBones runtime's geometry: 2D affine Matrix, decomposed Transform, Point, Rectangle and ColorTransform; plain arithmetic.
using System;

namespace DragonBones
{
	public class Matrix
	{
		public float a = 1f, b = 0f, c = 0f, d = 1f, tx = 0f, ty = 0f;

		public Matrix CopyFrom(Matrix m)
		{
			a = m.a; b = m.b; c = m.c; d = m.d; tx = m.tx; ty = m.ty;
			return this;
		}

		// This matrix followed by m (a point goes through this, then through m).
		public Matrix Concat(Matrix m)
		{
			float na = a * m.a + b * m.c, nb = a * m.b + b * m.d;
			float nc = c * m.a + d * m.c, nd = c * m.b + d * m.d;
			float ntx = tx * m.a + ty * m.c + m.tx, nty = tx * m.b + ty * m.d + m.ty;
			a = na; b = nb; c = nc; d = nd; tx = ntx; ty = nty;
			return this;
		}
	}

	// Position, rotation and skew in radians, scale. x' = a*x + c*y + tx, y' = b*x + d*y + ty.
	public class Transform
	{
		public static readonly float PI = (float)Math.PI;
		public static readonly float PI_D = (float)(Math.PI * 2.0);
		public static readonly float DEG_RAD = (float)(Math.PI / 180.0);
		public static readonly float RAD_DEG = (float)(180.0 / Math.PI);

		public float x = 0f, y = 0f, skew = 0f, rotation = 0f, scaleX = 1f, scaleY = 1f;

		public static float NormalizeRadian(float value)
		{
			value = (value + PI) % PI_D;
			value += value > 0f ? -PI : PI;
			return value;
		}

		public Transform CopyFrom(Transform t)
		{
			x = t.x; y = t.y; skew = t.skew; rotation = t.rotation; scaleX = t.scaleX; scaleY = t.scaleY;
			return this;
		}

		public Transform ToMatrix(Matrix m)
		{
			m.a = (float)Math.Cos(rotation) * scaleX;
			m.b = (float)Math.Sin(rotation) * scaleX;
			m.c = -(float)Math.Sin(rotation + skew) * scaleY;
			m.d = (float)Math.Cos(rotation + skew) * scaleY;
			m.tx = x;
			m.ty = y;
			return this;
		}

		public Transform FromMatrix(Matrix m)
		{
			x = m.tx;
			y = m.ty;
			scaleX = (float)Math.Sqrt(m.a * m.a + m.b * m.b);
			scaleY = (float)Math.Sqrt(m.c * m.c + m.d * m.d);
			rotation = (float)Math.Atan2(m.b, m.a);
			float yAxis = (float)Math.Atan2(-m.c, m.d);
			if (m.a * m.d - m.b * m.c < 0f) {
				scaleY = -scaleY;
				yAxis = (float)Math.Atan2(m.c, -m.d);
			}
			skew = NormalizeRadian(yAxis - rotation);
			return this;
		}
	}

	public class Point
	{
		public float x, y;

		public Point(float x = 0f, float y = 0f)
		{
			this.x = x;
			this.y = y;
		}
	}

	public class Rectangle
	{
		public float x, y, width, height;

		public void CopyFrom(Rectangle r)
		{
			x = r.x; y = r.y; width = r.width; height = r.height;
		}
	}

	public class ColorTransform
	{
		public float alphaMultiplier = 1f, redMultiplier = 1f, greenMultiplier = 1f, blueMultiplier = 1f;

		public void CopyFrom(ColorTransform v)
		{
			alphaMultiplier = v.alphaMultiplier; redMultiplier = v.redMultiplier;
			greenMultiplier = v.greenMultiplier; blueMultiplier = v.blueMultiplier;
		}
	}
}
