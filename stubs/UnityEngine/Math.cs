// Stand-in for UnityEngine's value types and maths (Vector2, Vector3, Quaternion, Color, Mathf,
// Random, LayerMask, Bounds, Ray, RaycastHit): plain structs doing the arithmetic the scripts use.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Vector3 carries the arithmetic; Quaternion builds on its Dot and Cross. Euler is composed
	/// from three AngleAxis turns, LookRotation from a basis turned into a quaternion, and
	/// eulerAngles is read back from the rotated axes. Where a member acts other than Unity's, its
	/// comment says so.
	/// </summary>
	public enum Space { World, Self }

	public struct Vector2
	{
		public float x, y;

		public Vector2(float x, float y) { this.x = x; this.y = y; }

		public float magnitude => (float)Math.Sqrt(x * x + y * y);

		public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);
		public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
		public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);

		/// <summary>
		/// Unity prints a Vector2 inside parentheses with a fixed count of decimals; this one has
		/// no parentheses and drops trailing zeros, so (1, 0.5) prints as 1, 0.5.
		/// </summary>
		public override string ToString() => Vector3.Format(x) + ", " + Vector3.Format(y);
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

		public static Vector3 zero => new Vector3(0, 0, 0);
		public static Vector3 one => new Vector3(1, 1, 1);
		public static Vector3 up => new Vector3(0, 1, 0);
		public static Vector3 down => new Vector3(0, -1, 0);
		public static Vector3 forward => new Vector3(0, 0, 1);
		public static Vector3 right => new Vector3(1, 0, 0);

		public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);

		public Vector3 normalized => Normalize(this);

		public static Vector3 Normalize(Vector3 v)
		{
			float m = v.magnitude;
			return m > 1e-5f ? v / m : zero;
		}

		/// <summary>
		/// Dot, Cross and Scale are internal here, while Unity makes them public.
		/// </summary>
		internal static float Dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;

		internal static Vector3 Cross(Vector3 a, Vector3 b) =>
			new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);

		internal static Vector3 Scale(Vector3 a, Vector3 b) => new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);

		public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;

		public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
		{
			Vector3 d = target - current;
			float m = d.magnitude;
			if (m <= maxDistanceDelta || m < 1e-6f)
			{
				return target;
			}
			return current + d / m * maxDistanceDelta;
		}

		/// <summary>
		/// Turns the direction of current toward target by at most maxRadiansDelta and moves its length
		/// toward target's by at most maxMagnitudeDelta.
		/// </summary>
		public static Vector3 RotateTowards(Vector3 current, Vector3 target, float maxRadiansDelta, float maxMagnitudeDelta)
		{
			float cm = current.magnitude, tm = target.magnitude;
			if (cm < 1e-6f || tm < 1e-6f)
			{
				return MoveTowards(current, target, maxMagnitudeDelta);
			}
			Vector3 a = current / cm, b = target / tm;
			float newMag = Mathf.MoveTowards(cm, tm, maxMagnitudeDelta);
			float angle = (float)Math.Acos(Mathf.Clamp(Dot(a, b), -1f, 1f));
			if (angle < 1e-6f)
			{
				return b * newMag;
			}
			float t = Math.Min(1f, maxRadiansDelta / angle);
			if (t >= 1f)
			{
				return b * newMag;
			}
			if (Math.PI - angle < 1e-4)
			{
				// Opposite directions: turn about any axis at right angles to a.
				Vector3 axis = Cross(a, Math.Abs(a.y) < 0.99f ? up : right).normalized;
				return Quaternion.AngleAxis(angle * t * Mathf.Rad2Deg, axis) * a * newMag;
			}
			float s = (float)Math.Sin(angle);
			Vector3 dir = a * (float)(Math.Sin((1 - t) * angle) / s) + b * (float)(Math.Sin(t * angle) / s);
			return dir.normalized * newMag;
		}

		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator -(Vector3 a) => new Vector3(-a.x, -a.y, -a.z);
		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
		public static Vector3 operator *(float d, Vector3 a) => new Vector3(a.x * d, a.y * d, a.z * d);
		public static Vector3 operator /(Vector3 a, float d) => new Vector3(a.x / d, a.y / d, a.z / d);
		public static bool operator ==(Vector3 a, Vector3 b) => (a - b).magnitude < 1e-5f;
		public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);

		public override bool Equals(object o) => o is Vector3 v && v.x == x && v.y == y && v.z == z;
		public override int GetHashCode() => x.GetHashCode() ^ (y.GetHashCode() << 2) ^ (z.GetHashCode() >> 2);

		internal static string Format(float f) =>
			Math.Round(f, 2).ToString("0.##", System.Globalization.CultureInfo.InvariantCulture);

		/// <summary>
		/// Unity pads each component to a fixed count of decimals; Format rounds to two places and
		/// drops trailing zeros, so a vector of 1, 0.5 and 0 prints as (1, 0.5, 0).
		/// </summary>
		public override string ToString() => "(" + Format(x) + ", " + Format(y) + ", " + Format(z) + ")";
	}

	public struct Quaternion
	{
		public float x, y, z, w;

		public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

		public static Quaternion identity => new Quaternion(0, 0, 0, 1);

		internal static Quaternion AngleAxis(float angle, Vector3 axis)
		{
			axis = axis.normalized;
			double h = angle * Mathf.Deg2Rad / 2;
			float s = (float)Math.Sin(h);
			return new Quaternion(axis.x * s, axis.y * s, axis.z * s, (float)Math.Cos(h));
		}

		/// <summary>Unity's order: z first, then x, then y.</summary>
		internal static Quaternion Euler(float x, float y, float z) =>
			AngleAxis(y, Vector3.up) * AngleAxis(x, Vector3.right) * AngleAxis(z, Vector3.forward);

		internal static Quaternion Euler(Vector3 e) => Euler(e.x, e.y, e.z);

		public Vector3 eulerAngles
		{
			get
			{
				Vector3 r = this * Vector3.right, u = this * Vector3.up, f = this * Vector3.forward;
				// Matrix columns are r, u, f; see Euler for the order.
				float m12 = f.y, m02 = f.x, m22 = f.z, m10 = r.y, m11 = u.y, m00 = r.x, m20 = r.z;
				float ex = (float)Math.Asin(Mathf.Clamp(-m12, -1, 1));
				float ey, ez;
				if (Math.Abs(m12) < 0.9999f)
				{
					ey = (float)Math.Atan2(m02, m22);
					ez = (float)Math.Atan2(m10, m11);
				}
				else
				{
					ey = (float)Math.Atan2(-m20, m00);
					ez = 0;
				}
				return new Vector3(Wrap(ex * Mathf.Rad2Deg), Wrap(ey * Mathf.Rad2Deg), Wrap(ez * Mathf.Rad2Deg));
			}
			set { this = Euler(value); }
		}

		static float Wrap(float a)
		{
			a %= 360f;
			if (a < 0) a += 360f;
			return a >= 359.9995f ? 0 : a;
		}

		public static Quaternion LookRotation(Vector3 forward) => LookRotation(forward, Vector3.up);

		public static Quaternion LookRotation(Vector3 forward, Vector3 up)
		{
			Vector3 f = forward.normalized;
			if (f == Vector3.zero)
			{
				return identity;
			}
			Vector3 r = Vector3.Cross(up, f);
			if (r.magnitude < 1e-5f)
			{
				r = Vector3.Cross(Math.Abs(f.z) < 0.99f ? Vector3.forward : Vector3.right, f);
			}
			r = r.normalized;
			Vector3 u = Vector3.Cross(f, r);
			return FromBasis(r, u, f);
		}

		static Quaternion FromBasis(Vector3 r, Vector3 u, Vector3 f)
		{
			float m00 = r.x, m01 = u.x, m02 = f.x, m10 = r.y, m11 = u.y, m12 = f.y, m20 = r.z, m21 = u.z, m22 = f.z;
			float trace = m00 + m11 + m22;
			Quaternion q;
			if (trace > 0)
			{
				float s = (float)Math.Sqrt(trace + 1) * 2;
				q = new Quaternion((m21 - m12) / s, (m02 - m20) / s, (m10 - m01) / s, s / 4);
			}
			else if (m00 > m11 && m00 > m22)
			{
				float s = (float)Math.Sqrt(1 + m00 - m11 - m22) * 2;
				q = new Quaternion(s / 4, (m01 + m10) / s, (m02 + m20) / s, (m21 - m12) / s);
			}
			else if (m11 > m22)
			{
				float s = (float)Math.Sqrt(1 + m11 - m00 - m22) * 2;
				q = new Quaternion((m01 + m10) / s, s / 4, (m12 + m21) / s, (m02 - m20) / s);
			}
			else
			{
				float s = (float)Math.Sqrt(1 + m22 - m00 - m11) * 2;
				q = new Quaternion((m02 + m20) / s, (m12 + m21) / s, s / 4, (m10 - m01) / s);
			}
			return q.Normalized();
		}

		internal static Quaternion FromToRotation(Vector3 from, Vector3 to)
		{
			Vector3 a = from.normalized, b = to.normalized;
			float d = Mathf.Clamp(Vector3.Dot(a, b), -1, 1);
			if (d > 0.99999f)
			{
				return identity;
			}
			Vector3 axis = Vector3.Cross(a, b);
			if (axis.magnitude < 1e-5f)
			{
				axis = Vector3.Cross(a, Math.Abs(a.y) < 0.99f ? Vector3.up : Vector3.right);
			}
			return AngleAxis((float)Math.Acos(d) * Mathf.Rad2Deg, axis);
		}

		internal static Quaternion Inverse(Quaternion q) => new Quaternion(-q.x, -q.y, -q.z, q.w);

		public static Quaternion Lerp(Quaternion a, Quaternion b, float t)
		{
			t = Mathf.Clamp01(t);
			if (a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w < 0)
			{
				b = new Quaternion(-b.x, -b.y, -b.z, -b.w);
			}
			return new Quaternion(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t, a.w + (b.w - a.w) * t).Normalized();
		}

		Quaternion Normalized()
		{
			float m = (float)Math.Sqrt(x * x + y * y + z * z + w * w);
			return m < 1e-9f ? identity : new Quaternion(x / m, y / m, z / m, w / m);
		}

		public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
			a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
			a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
			a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
			a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

		public static Vector3 operator *(Quaternion q, Vector3 v)
		{
			Vector3 u = new Vector3(q.x, q.y, q.z);
			Vector3 t = 2f * Vector3.Cross(u, v);
			return v + q.w * t + Vector3.Cross(u, t);
		}

		/// <summary>
		/// Unity prints a quaternion's four components x, y, z and w; this one prints its Euler
		/// angles instead, so identity reads (0, 0, 0).
		/// </summary>
		public override string ToString() => eulerAngles.ToString();
	}

	public static class Mathf
	{
		public const float Infinity = float.PositiveInfinity;
		internal const float Deg2Rad = (float)(Math.PI / 180);
		internal const float Rad2Deg = (float)(180 / Math.PI);

		public static float Abs(float f) => Math.Abs(f);
		public static int Max(int a, int b) => Math.Max(a, b);
		public static float Max(float a, float b) => Math.Max(a, b);
		public static float Min(float a, float b) => Math.Min(a, b);
		internal static float Clamp(float v, float min, float max) => v < min ? min : v > max ? max : v;
		internal static float Clamp01(float v) => Clamp(v, 0, 1);

		internal static float MoveTowards(float current, float target, float maxDelta) =>
			Math.Abs(target - current) <= maxDelta ? target : current + Math.Sign(target - current) * maxDelta;
	}

	/// <summary>
	/// Unity's float Range can return max itself; here NextDouble stays below 1, so max comes out
	/// only where float rounding lands on it.
	/// </summary>
	public static class Random
	{
		// A fixed seed, so the same commands play the same game.
		static readonly System.Random rng = new System.Random(1);

		/// <summary>Integer range: the maximum is excluded, as in Unity.</summary>
		public static int Range(int min, int max) => max <= min ? min : rng.Next(min, max);

		/// <summary>Float range: both ends included.</summary>
		public static float Range(float min, float max) => min + (float)rng.NextDouble() * (max - min);
	}

	public struct Color
	{
		public float r, g, b, a;

		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public Color(float r, float g, float b) : this(r, g, b, 1) { }

		public static Color white => new Color(1, 1, 1, 1);
		public static Color black => new Color(0, 0, 0, 1);
		public static Color green => new Color(0, 1, 0, 1);
		public static Color yellow => new Color(1, 0.92f, 0.016f, 1);
		public static Color red => new Color(1, 0, 0, 1);

		public static bool operator ==(Color x, Color y) =>
			Math.Abs(x.r - y.r) < 1e-4f && Math.Abs(x.g - y.g) < 1e-4f && Math.Abs(x.b - y.b) < 1e-4f && Math.Abs(x.a - y.a) < 1e-4f;
		public static bool operator !=(Color x, Color y) => !(x == y);

		public override bool Equals(object o) => o is Color c && c == this;
		public override int GetHashCode() => r.GetHashCode() ^ g.GetHashCode() ^ b.GetHashCode() ^ a.GetHashCode();

		public override string ToString() =>
			"RGBA(" + Vector3.Format(r) + ", " + Vector3.Format(g) + ", " + Vector3.Format(b) + ", " + Vector3.Format(a) + ")";
	}

	public struct LayerMask
	{
		static readonly Dictionary<string, int> layers = new Dictionary<string, int> { { "Default", 0 } };

		public int value;

		public static implicit operator int(LayerMask m) => m.value;
		public static implicit operator LayerMask(int v) => new LayerMask { value = v };

		/// <summary>"Default" is layer 0; every other name gets its own number from 8 up, in the order asked.</summary>
		public static int NameToLayer(string name)
		{
			// Unity gives -1 for a name that no layer has; here any new name is given a number, so
			// NameToLayer never returns -1.
			if (!layers.TryGetValue(name, out int layer))
			{
				layer = layers.Count + 7;
				layers[name] = layer;
			}
			return layer;
		}

		public static string LayerToName(int layer)
		{
			foreach (var pair in layers)
			{
				if (pair.Value == layer) return pair.Key;
			}
			return string.Empty;
		}
	}

	public struct Bounds
	{
		public Vector3 center;
		public Vector3 size;

		public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }

		internal Vector3 extents => size / 2;
		internal Vector3 min => center - extents;
		internal Vector3 max => center + extents;
	}

	public struct Ray
	{
		public Vector3 origin;
		public Vector3 direction;

		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
	}

	public struct RaycastHit
	{
		public Collider collider;
		public Vector3 point;
		public float distance;

		public Transform transform => collider != null ? collider.transform : null;
	}
}
