// Stand-in for Unity's Quaternion: rotation math, Euler angles in Unity's Z-X-Y order.
using System;

namespace UnityEngine
{
	public struct Quaternion
	{
		public float x, y, z, w;
		public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
		public static Quaternion identity => new Quaternion(0f, 0f, 0f, 1f);

		public static Quaternion AngleAxis(float angle, Vector3 axis)
		{
			axis.Normalize();
			float h = angle * Mathf.Deg2Rad * 0.5f, s = MathF.Sin(h);
			return new Quaternion(axis.x * s, axis.y * s, axis.z * s, MathF.Cos(h));
		}
		// Unity's order: about z first, then x, then y (world axes).
		public static Quaternion Euler(float x, float y, float z) =>
			AngleAxis(y, Vector3.up) * AngleAxis(x, Vector3.right) * AngleAxis(z, Vector3.forward);
		public static Quaternion Euler(Vector3 e) => Euler(e.x, e.y, e.z);
		public static Quaternion Inverse(Quaternion q) => new Quaternion(-q.x, -q.y, -q.z, q.w);

		// Read back from the rotation matrix R = Ry * Rx * Rz, in its homogeneous form (exact for a quaternion that is not quite unit)
		// and in double (near gimbal lock float loses the angles); at gimbal lock z is 0.
		public Vector3 eulerAngles
		{
			get
			{
				double X = x, Y = y, Z = z, W = w, m02 = 2 * (X * Z + W * Y), m22 = W * W - X * X - Y * Y + Z * Z, cx = Math.Sqrt(m02 * m02 + m22 * m22);
				double ex = Math.Atan2(2 * (W * X - Y * Z), cx), ey = Math.Atan2(m02, m22), ez = Math.Atan2(2 * (X * Y + W * Z), W * W - X * X + Y * Y - Z * Z);
				if (cx < 1e-12 * (X * X + Y * Y + Z * Z + W * W)) { ey = Math.Atan2(2 * (W * Y - X * Z), W * W + X * X - Y * Y - Z * Z); ez = 0; }
				return new Vector3(Deg(ex), Deg(ey), Deg(ez));
			}
			set { this = Euler(value); }
		}
		static float Deg(double r) { float d = (float)(r * 180 / Math.PI % 360); if (d < 0f) d += 360f; return d >= 360f || d == 0f ? 0f : d; }

		public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
			a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
			a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
			a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x,
			a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		public static Vector3 operator *(Quaternion q, Vector3 v)
		{
			Vector3 u = new Vector3(q.x, q.y, q.z), t = Vector3.Cross(u, v) * 2f;
			return v + t * q.w + Vector3.Cross(u, t);
		}
		public static bool operator ==(Quaternion a, Quaternion b) => a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w > 0.999999f;
		public static bool operator !=(Quaternion a, Quaternion b) => !(a == b);
	}
}
