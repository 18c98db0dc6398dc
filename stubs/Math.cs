// Stand-in for the engine's math types (UnityEngine): vectors, rotations, colours and random numbers.
using System;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;
		public Vector2(float px, float py) { x = px; y = py; }
		public static float Distance(Vector2 a, Vector2 b) { return Mathf.Sqrt((a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y)); }
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float px, float py, float pz) { x = px; y = py; z = pz; }

		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public static Vector3 one { get { return new Vector3(1, 1, 1); } }
		public static Vector3 up { get { return new Vector3(0, 1, 0); } }
		public static Vector3 down { get { return new Vector3(0, -1, 0); } }
		public static Vector3 left { get { return new Vector3(-1, 0, 0); } }
		public static Vector3 right { get { return new Vector3(1, 0, 0); } }
		public static Vector3 forward { get { return new Vector3(0, 0, 1); } }
		public static Vector3 back { get { return new Vector3(0, 0, -1); } }

		public float magnitude { get { return Mathf.Sqrt(x * x + y * y + z * z); } }

		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator -(Vector3 a) { return new Vector3(-a.x, -a.y, -a.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static Vector3 operator *(float d, Vector3 a) { return a * d; }
		// Approximate, as the engine's: within 1e-5 counts as equal.
		public static bool operator ==(Vector3 a, Vector3 b) { return (a - b).magnitude < 1e-5f; }
		public static bool operator !=(Vector3 a, Vector3 b) { return !(a == b); }
		public override bool Equals(object o) { return o is Vector3 && this == (Vector3)o; }
		public override int GetHashCode() { return x.GetHashCode() ^ y.GetHashCode() << 2 ^ z.GetHashCode() >> 2; }
		/// <summary>
		/// Rounds each part to two places and drops trailing zeros, so (1, 2.5, 0) prints as "(1,
		/// 2.5, 0)"; Unity prints a fixed number of decimals.
		/// </summary>
		public override string ToString() { return "(" + Mathf.Text(x) + ", " + Mathf.Text(y) + ", " + Mathf.Text(z) + ")"; }

		public static Vector3 Scale(Vector3 a, Vector3 b) { return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z); }
		public static float Dot(Vector3 a, Vector3 b) { return a.x * b.x + a.y * b.y + a.z * b.z; }
		public static Vector3 Cross(Vector3 a, Vector3 b) { return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x); }
		public static float Distance(Vector3 a, Vector3 b) { return (a - b).magnitude; }
		public static Vector3 Lerp(Vector3 a, Vector3 b, float t)
		{
			t = Math.Clamp(t, 0f, 1f);
			return new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
		}
	}

	public struct Quaternion
	{
		public float x, y, z, w;
		public Quaternion(float px, float py, float pz, float pw) { x = px; y = py; z = pz; w = pw; }
		public static Quaternion identity { get { return new Quaternion(0, 0, 0, 1); } }

		public static Quaternion AngleAxis(float angle, Vector3 axis)
		{
			float len = axis.magnitude;
			if (len < 1e-9f) return identity;
			float half = angle * Mathf.Deg2Rad / 2, s = Mathf.Sin(half) / len;
			return new Quaternion(axis.x * s, axis.y * s, axis.z * s, Mathf.Cos(half));
		}

		// Applied Z first, then X, then Y, as the engine does.
		public static Quaternion Euler(float px, float py, float pz)
		{
			return AngleAxis(py, Vector3.up) * AngleAxis(px, Vector3.right) * AngleAxis(pz, Vector3.forward);
		}
		public static Quaternion Euler(Vector3 v) { return Euler(v.x, v.y, v.z); }

		public static Quaternion Inverse(Quaternion q) { return new Quaternion(-q.x, -q.y, -q.z, q.w); }

		public static Quaternion operator *(Quaternion a, Quaternion b)
		{
			return new Quaternion(
				a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
				a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
				a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
				a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		}

		public static Vector3 operator *(Quaternion q, Vector3 v)
		{
			Vector3 u = new Vector3(q.x, q.y, q.z);
			Vector3 t = 2 * Vector3.Cross(u, v);
			return v + q.w * t + Vector3.Cross(u, t);
		}

		internal Quaternion Normalized()
		{
			float len = Mathf.Sqrt(x * x + y * y + z * z + w * w);
			// A rotation of all zeros means no rotation.
			if (len < 1e-9f) return identity;
			return new Quaternion(x / len, y / len, z / len, w / len);
		}

		// Each angle in [0, 360); where X is a quarter turn, Y takes the whole turn about the
		// vertical and Z reads 0.
		public Vector3 eulerAngles
		{
			get
			{
				Quaternion q = Normalized();
				Vector3 right = q * Vector3.right, up = q * Vector3.up, fwd = q * Vector3.forward;
				float sx = -fwd.y, ax, ay, az;
				if (Math.Abs(sx) > 0.99999f)
				{
					ax = sx > 0 ? 90 : -90;
					ay = Mathf.Atan2(-right.z, right.x) * Mathf.Rad2Deg;
					az = 0;
				}
				else
				{
					ax = (float)Math.Asin(sx) * Mathf.Rad2Deg;
					ay = Mathf.Atan2(fwd.x, fwd.z) * Mathf.Rad2Deg;
					az = Mathf.Atan2(right.y, up.y) * Mathf.Rad2Deg;
				}
				return new Vector3(Mathf.Repeat360(ax), Mathf.Repeat360(ay), Mathf.Repeat360(az));
			}
			set { this = Euler(value); }
		}
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color(float pr, float pg, float pb, float pa) { r = pr; g = pg; b = pb; a = pa; }
		public static Color white { get { return new Color(1, 1, 1, 1); } }
		public static Color gray { get { return new Color(0.5f, 0.5f, 0.5f, 1); } }
		public static Color black { get { return new Color(0, 0, 0, 1); } }
	}

	public static class Mathf
	{
		public const float PI = (float)Math.PI;
		public const float Deg2Rad = PI / 180f;
		public const float Rad2Deg = 180f / PI;
		public static float Abs(float f) { return Math.Abs(f); }
		public static int Abs(int i) { return Math.Abs(i); }
		public static float Sqrt(float f) { return (float)Math.Sqrt(f); }
		public static float Sin(float f) { return (float)Math.Sin(f); }
		public static float Cos(float f) { return (float)Math.Cos(f); }
		public static float Atan2(float py, float px) { return (float)Math.Atan2(py, px); }

		/// <summary>
		/// Repeat360 and Text below exist only in this stub; Unity's Mathf has neither, so code
		/// calling them builds only against it.
		/// </summary>
		internal static float Repeat360(float a)
		{
			a %= 360f;
			if (a < 0) a += 360f;
			return a >= 360f ? 0 : a;
		}

		// A short, culture-free text of a number for printing.
		internal static string Text(float f)
		{
			double d = Math.Round(f, 2);
			return (d == 0 ? 0 : d).ToString(System.Globalization.CultureInfo.InvariantCulture);
		}
	}

	public static class Random
	{
		private static System.Random sRandom = new System.Random();
		// The upper bound is excluded.
		public static int Range(int min, int max) { return max <= min ? min : sRandom.Next(min, max); }
	}
}
