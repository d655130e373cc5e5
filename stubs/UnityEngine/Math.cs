// Stand-in for the Unity engine: vectors, rects, colours, the GUI matrix and maths helpers.
using System;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x;
		public float y;

		public Vector2(float x, float y)
		{
			this.x = x;
			this.y = y;
		}

		public static Vector2 operator *(Vector2 v, float d)
		{
			return new Vector2(v.x * d, v.y * d);
		}
	}

	public struct Vector3
	{
		public float x;
		public float y;
		public float z;

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 zero
		{
			get { return new Vector3(0, 0, 0); }
		}

		public static Vector3 one
		{
			get { return new Vector3(1, 1, 1); }
		}

		public static Vector3 operator *(Vector3 v, float d)
		{
			return new Vector3(v.x * d, v.y * d, v.z * d);
		}

		public override string ToString()
		{
			return "(" + x.ToString("0.00") + ", " + y.ToString("0.00") + ", " + z.ToString("0.00") + ")";
		}
	}

	/// <summary>Only rotations about z occur in the GUI here.</summary>
	public struct Quaternion
	{
		public float z;
		public float w;

		public static Quaternion identity
		{
			get { return AroundZ(0); }
		}

		internal static Quaternion AroundZ(float degrees)
		{
			double half = degrees * Math.PI / 360;
			Quaternion q = new Quaternion();
			q.z = (float)Math.Sin(half);
			q.w = (float)Math.Cos(half);
			return q;
		}
	}

	/// <summary>
	/// The GUI is flat, so only the 2D affine part is kept: x' = m00 x + m01 y + m03 and
	/// y' = m10 x + m11 y + m13.
	/// </summary>
	public struct Matrix4x4
	{
		public float m00, m01, m03, m10, m11, m13;

		public static Matrix4x4 identity
		{
			get { return TRS(Vector3.zero, Quaternion.identity, Vector3.one); }
		}

		/// <summary>
		/// Reads the rotation as a turn about z only and drops pos.z and s.z, whereas Unity's TRS
		/// builds a full 3D transform from all of them.
		/// </summary>
		public static Matrix4x4 TRS(Vector3 pos, Quaternion q, Vector3 s)
		{
			double angle = 2 * Math.Atan2(q.z, q.w);
			float cos = (float)Math.Cos(angle);
			float sin = (float)Math.Sin(angle);
			Matrix4x4 m = new Matrix4x4();
			m.m00 = cos * s.x;
			m.m01 = -sin * s.y;
			m.m10 = sin * s.x;
			m.m11 = cos * s.y;
			m.m03 = pos.x;
			m.m13 = pos.y;
			return m;
		}

		public static Matrix4x4 operator *(Matrix4x4 a, Matrix4x4 b)
		{
			Matrix4x4 m = new Matrix4x4();
			m.m00 = a.m00 * b.m00 + a.m01 * b.m10;
			m.m01 = a.m00 * b.m01 + a.m01 * b.m11;
			m.m03 = a.m00 * b.m03 + a.m01 * b.m13 + a.m03;
			m.m10 = a.m10 * b.m00 + a.m11 * b.m10;
			m.m11 = a.m10 * b.m01 + a.m11 * b.m11;
			m.m13 = a.m10 * b.m03 + a.m11 * b.m13 + a.m13;
			return m;
		}

		/// <summary>
		/// The rect's top-left corner goes through the matrix and its sides are scaled by the
		/// length of each axis.
		/// </summary>
		internal Rect TransformRect(Rect r)
		{
			return new Rect(m00 * r.x + m01 * r.y + m03, m10 * r.x + m11 * r.y + m13,
				r.width * (float)Math.Sqrt(m00 * m00 + m10 * m10), r.height * (float)Math.Sqrt(m01 * m01 + m11 * m11));
		}
	}

	public struct Rect
	{
		public float x;
		public float y;
		public float width;
		public float height;

		public Rect(float x, float y, float width, float height)
		{
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}

		public float xMin
		{
			get { return x; }
		}

		public float yMin
		{
			get { return y; }
		}

		public float xMax
		{
			get { return x + width; }
		}

		public float yMax
		{
			get { return y + height; }
		}

		public bool Contains(Vector2 point)
		{
			return point.x >= xMin && point.x < xMax && point.y >= yMin && point.y < yMax;
		}

		public override string ToString()
		{
			return "(x:" + x.ToString("0.00") + ", y:" + y.ToString("0.00") + ", width:" + width.ToString("0.00") + ", height:" + height.ToString("0.00") + ")";
		}
	}

	public struct Color
	{
		public float r;
		public float g;
		public float b;
		public float a;

		public Color(float r, float g, float b, float a)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public static Color white
		{
			get { return new Color(1, 1, 1, 1); }
		}

		public static Color black
		{
			get { return new Color(0, 0, 0, 1); }
		}

		/// <summary>
		/// Prints two decimals per channel, whereas Unity's Color prints three.
		/// </summary>
		public override string ToString()
		{
			return "RGBA(" + r.ToString("0.00") + ", " + g.ToString("0.00") + ", " + b.ToString("0.00") + ", " + a.ToString("0.00") + ")";
		}
	}

	public static class Mathf
	{
		public static float Cos(float f)
		{
			return (float)Math.Cos(f);
		}

		public static float Floor(float f)
		{
			return (float)Math.Floor(f);
		}

		public static float Abs(float f)
		{
			return Math.Abs(f);
		}

		public static int Max(int a, int b)
		{
			return Math.Max(a, b);
		}
	}

	public static class Random
	{
		static readonly System.Random source = new System.Random();

		/// <summary>A point uniform in the disc of radius 1: the radius is the root of a uniform value.</summary>
		public static Vector2 insideUnitCircle
		{
			get
			{
				double radius = Math.Sqrt(source.NextDouble());
				double angle = source.NextDouble() * 2 * Math.PI;
				return new Vector2((float)(radius * Math.Cos(angle)), (float)(radius * Math.Sin(angle)));
			}
		}
	}
}
