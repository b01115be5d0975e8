// Stand-in for Unity (UnityEngine): Vector2, Vector3, Quaternion (Euler order Z, X, Y), Color, Mathf, Random, Bounds, Ray, LayerMask.
using System;
using System.Globalization;

namespace UnityEngine;

public struct Vector2
{
	public float x, y;
	public Vector2(float x, float y) { this.x = x; this.y = y; }
}

public struct Vector3
{
	public float x, y, z;
	public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
	public static Vector3 zero => new Vector3(0, 0, 0);
	public static Vector3 one => new Vector3(1, 1, 1);
	public static Vector3 up => new Vector3(0, 1, 0);
	public static Vector3 forward => new Vector3(0, 0, 1);
	public static Vector3 back => new Vector3(0, 0, -1);
	/// <summary>
	/// Any index other than 0 or 1 reads or writes z, unlike Unity, which throws
	/// IndexOutOfRangeException outside 0 to 2.
	/// </summary>
	public float this[int i] { get => i == 0 ? x : i == 1 ? y : z; set { if (i == 0) x = value; else if (i == 1) y = value; else z = value; } }
	public float sqrMagnitude => x * x + y * y + z * z;
	public float magnitude => Mathf.Sqrt(sqrMagnitude);
	public Vector3 normalized { get { float m = magnitude; return m > 1e-5f ? this / m : zero; } }
	public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
	public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
	public static Vector3 operator -(Vector3 a) => new Vector3(-a.x, -a.y, -a.z);
	public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
	public static Vector3 operator *(float d, Vector3 a) => a * d;
	public static Vector3 operator /(Vector3 a, float d) => new Vector3(a.x / d, a.y / d, a.z / d);
	public static bool operator ==(Vector3 a, Vector3 b) => (a - b).sqrMagnitude < 1e-10f;
	public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);
	public override bool Equals(object o) => o is Vector3 v && x == v.x && y == v.y && z == v.z;
	public override int GetHashCode() => x.GetHashCode() ^ y.GetHashCode() << 2 ^ z.GetHashCode() >> 2;
	public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;
	public static Vector3 Cross(Vector3 a, Vector3 b) => new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
	public static Vector3 Scale(Vector3 a, Vector3 b) => new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
	public static Vector3 Lerp(Vector3 a, Vector3 b, float t) { t = Mathf.Clamp01(t); return a + (b - a) * t; }
	public static Vector3 Min(Vector3 a, Vector3 b) => new Vector3(Math.Min(a.x, b.x), Math.Min(a.y, b.y), Math.Min(a.z, b.z));
	public static Vector3 Max(Vector3 a, Vector3 b) => new Vector3(Math.Max(a.x, b.x), Math.Max(a.y, b.y), Math.Max(a.z, b.z));
	public override string ToString() { return string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1})", x, y, z); }
}

public struct Quaternion
{
	public float x, y, z, w;
	public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
	public static Quaternion identity => new Quaternion(0, 0, 0, 1);
	public static Quaternion AngleAxis(float deg, Vector3 axis)
	{
		axis = axis.normalized; float h = deg * Mathf.Deg2Rad / 2, s = Mathf.Sin(h);
		return new Quaternion(axis.x * s, axis.y * s, axis.z * s, Mathf.Cos(h));
	}
	public static Quaternion Euler(float x, float y, float z) => AngleAxis(y, Vector3.up) * AngleAxis(x, new Vector3(1, 0, 0)) * AngleAxis(z, Vector3.forward);
	public static Quaternion Euler(Vector3 e) => Euler(e.x, e.y, e.z);
	public Vector3 eulerAngles
	{
		get
		{
			float m12 = 2 * (y * z - w * x), m02 = 2 * (x * z + w * y), m22 = 1 - 2 * (x * x + y * y);
			float m10 = 2 * (x * y + w * z), m11 = 1 - 2 * (x * x + z * z), m20 = 2 * (x * z - w * y), m00 = 1 - 2 * (y * y + z * z);
			float ex = Mathf.Asin(Mathf.Clamp(-m12, -1, 1)), ey, ez;
			if (Math.Abs(m12) < 0.99999f) { ey = Mathf.Atan2(m02, m22); ez = Mathf.Atan2(m10, m11); }
			else { ey = Mathf.Atan2(-m20, m00); ez = 0; }
			return new Vector3(Deg(ex), Deg(ey), Deg(ez));
		}
	}
	static float Deg(float r) { float d = r * Mathf.Rad2Deg % 360; if (d < 0) d += 360; return Math.Abs(d - 360) < 1e-4f ? 0 : d; }
	public static Quaternion Inverse(Quaternion q) => new Quaternion(-q.x, -q.y, -q.z, q.w);
	public static Quaternion operator *(Quaternion a, Quaternion b)
	{
		return new Quaternion(a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y, a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
			a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x, a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
	}
	public static Vector3 operator *(Quaternion q, Vector3 v)
	{
		var u = new Vector3(q.x, q.y, q.z); var t = 2 * Vector3.Cross(u, v);
		return v + q.w * t + Vector3.Cross(u, t);
	}
}

public struct Color
{
	public float r, g, b, a;
	public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
	public static Color grey => new Color(0.5f, 0.5f, 0.5f);
	public static Color Lerp(Color x, Color y, float t) { t = Mathf.Clamp01(t); return x + (y - x) * t; }
	public static Color operator +(Color x, Color y) => new Color(x.r + y.r, x.g + y.g, x.b + y.b, x.a + y.a);
	public static Color operator -(Color x, Color y) => new Color(x.r - y.r, x.g - y.g, x.b - y.b, x.a - y.a);
	public static Color operator *(Color x, float d) => new Color(x.r * d, x.g * d, x.b * d, x.a * d);
}

public static class Mathf
{
	public const float PI = (float)Math.PI, Deg2Rad = PI / 180f, Rad2Deg = 180f / PI, Infinity = float.PositiveInfinity;
	public static float Abs(float f) => Math.Abs(f);
	public static float Clamp(float v, float a, float b) => v < a ? a : v > b ? b : v;
	public static float Clamp01(float v) => Clamp(v, 0, 1);
	public static float Sin(float f) => (float)Math.Sin(f);
	public static float Cos(float f) => (float)Math.Cos(f);
	public static float Asin(float f) => (float)Math.Asin(f);
	public static float Atan2(float y, float x) => (float)Math.Atan2(y, x);
	public static float Sqrt(float f) => (float)Math.Sqrt(f);
}

//! Seeded (Host.Reset re-seeds with 0) so runs repeat.
public static class Random
{
	internal static System.Random s_R = new System.Random(0);
	public static int seed { set { s_R = new System.Random(value); } }
	/// <summary>
	/// NextDouble never returns 1, so value lies in [0, 1), unlike Unity, whose Random.value can be
	/// 1.
	/// </summary>
	public static float value => (float)s_R.NextDouble();
	public static float Range(float a, float b) => a + (b - a) * value;
}

public struct Bounds
{
	public Vector3 center, extents;
	public Bounds(Vector3 center, Vector3 size) { this.center = center; extents = size * 0.5f; }
	public Vector3 min => center - extents;
	public Vector3 max => center + extents;
	public bool Contains(Vector3 p) { var a = min; var b = max; return p.x >= a.x && p.y >= a.y && p.z >= a.z && p.x <= b.x && p.y <= b.y && p.z <= b.z; }
	internal bool Over(Bounds o, float e)
	{
		Vector3 a = min, b = max, c = o.min, d = o.max;
		return a.x <= d.x + e && c.x <= b.x + e && a.y <= d.y + e && c.y <= b.y + e && a.z <= d.z + e && c.z <= b.z + e;
	}
	public void Encapsulate(Bounds o) { var a = Vector3.Min(min, o.min); var b = Vector3.Max(max, o.max); center = (a + b) * 0.5f; extents = (b - a) * 0.5f; }
	//! Distance along the ray to the box, or -1 (origin inside counts as no hit, as in Unity).
	internal float Hit(Ray r)
	{
		float t0 = 0, t1 = float.MaxValue; Vector3 a = min, b = max;
		for (int i = 0; i < 3; i++)
		{
			float o = r.origin[i], d = r.direction[i];
			if (Math.Abs(d) < 1e-8f) { if (o < a[i] || o > b[i]) return -1; continue; }
			float u = (a[i] - o) / d, v = (b[i] - o) / d;
			if (u > v) { var s = u; u = v; v = s; }
			t0 = Math.Max(t0, u); t1 = Math.Min(t1, v);
			if (t0 > t1) return -1;
		}
		return Contains(r.origin) ? -1 : t0;
	}
}

public struct Ray
{
	Vector3 m_O, m_D;
	public Ray(Vector3 origin, Vector3 direction) { m_O = origin; m_D = direction.normalized; }
	public Vector3 origin => m_O;
	public Vector3 direction => m_D;
	public Vector3 GetPoint(float d) => m_O + m_D * d;
}

public struct LayerMask
{
	internal static string[] s_Names = new string[32];
	public int value;
	public static implicit operator int(LayerMask m) => m.value;
	public static implicit operator LayerMask(int v) { return new LayerMask { value = v }; }
	public static int NameToLayer(string n) => Array.IndexOf(s_Names, n);
}
