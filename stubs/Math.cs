// Stand-in for Unity's math types (UnityEngine): vectors, quaternions, colours, rects, Mathf, Random,
// and the frustum test that GameController.IsVisible uses. Written for this project's calls only.
using System;

namespace UnityEngine
{
	/// <summary>
	/// Unity's value types and math helpers, computed in single precision: quaternions are stored
	/// as x, y, z, w, and Euler angles are applied z first, then x, then y. Random draws from one
	/// shared System.Random.
	/// </summary>
	public struct Vector2
	{
		public float x, y;
		public Vector2 (float x, float y) { this.x = x; this.y = y; }
		public static Vector2 operator + (Vector2 a, Vector2 b) => new Vector2 (a.x + b.x, a.y + b.y);
		public static Vector2 operator - (Vector2 a, Vector2 b) => new Vector2 (a.x - b.x, a.y - b.y);
		public static implicit operator Vector2 (Vector3 v) => new Vector2 (v.x, v.y);
		public static implicit operator Vector3 (Vector2 v) => new Vector3 (v.x, v.y, 0);
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3 (float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public Vector3 (float x, float y) : this (x, y, 0) { }
		public static Vector3 zero => new Vector3 (0, 0, 0);
		public static Vector3 one => new Vector3 (1, 1, 1);
		public static Vector3 up => new Vector3 (0, 1, 0);
		public static Vector3 forward => new Vector3 (0, 0, 1);
		public static Vector3 right => new Vector3 (1, 0, 0);
		public float sqrMagnitude => x * x + y * y + z * z;
		public float magnitude => Mathf.Sqrt (sqrMagnitude);
		public Vector3 normalized { get { float m = magnitude; return m > 1e-5f ? this / m : zero; } }
		public void Normalize () { this = normalized; }
		public static float Distance (Vector3 a, Vector3 b) => (a - b).magnitude;
		public static float Dot (Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;
		public static Vector3 Cross (Vector3 a, Vector3 b) => new Vector3 (a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
		public static float Angle (Vector3 a, Vector3 b)
		{
			float d = a.magnitude * b.magnitude;
			return d < 1e-15f ? 0 : Mathf.Acos (Mathf.Clamp (Dot (a, b) / d, -1, 1)) * Mathf.Rad2Deg;
		}
		public static Vector3 operator + (Vector3 a, Vector3 b) => new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator - (Vector3 a, Vector3 b) => new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator - (Vector3 a) => new Vector3 (-a.x, -a.y, -a.z);
		public static Vector3 operator * (Vector3 a, float d) => new Vector3 (a.x * d, a.y * d, a.z * d);
		public static Vector3 operator * (float d, Vector3 a) => a * d;
		public static Vector3 operator / (Vector3 a, float d) => new Vector3 (a.x / d, a.y / d, a.z / d);
		// As in Unity, vectors closer than 1e-5 count as equal.
		public static bool operator == (Vector3 a, Vector3 b) => (a - b).sqrMagnitude < 9.99999944E-11f;
		public static bool operator != (Vector3 a, Vector3 b) => !(a == b);
		public override bool Equals (object o) => o is Vector3 v && this == v;
		public override int GetHashCode () => x.GetHashCode () ^ y.GetHashCode () << 2 ^ z.GetHashCode () >> 2;
		public override string ToString () => $"({x:F1}, {y:F1}, {z:F1})";
	}

	public struct Quaternion
	{
		public float x, y, z, w;
		public Quaternion (float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
		public static Quaternion identity => new Quaternion (0, 0, 0, 1);

		public static Quaternion AngleAxis (float angle, Vector3 axis)
		{
			float h = angle * Mathf.Deg2Rad / 2, s = Mathf.Sin (h);
			axis = axis.normalized;
			return new Quaternion (axis.x * s, axis.y * s, axis.z * s, Mathf.Cos (h));
		}

		// Unity's order: about z, then x, then y.
		public static Quaternion Euler (float x, float y, float z) => AngleAxis (y, Vector3.up) * AngleAxis (x, Vector3.right) * AngleAxis (z, Vector3.forward);
		public static Quaternion Euler (Vector3 e) => Euler (e.x, e.y, e.z);

		public Vector3 eulerAngles {
			get {
				float m23 = 2 * (y * z - w * x);
				float ex = Mathf.Asin (Mathf.Clamp (-m23, -1, 1)), ey, ez;
				if (Math.Abs (m23) < 0.9999f) {
					ey = Mathf.Atan2 (2 * (x * z + w * y), 1 - 2 * (x * x + y * y));
					ez = Mathf.Atan2 (2 * (x * y + w * z), 1 - 2 * (x * x + z * z));
				} else {
					ey = Mathf.Atan2 (-2 * (x * z - w * y), 1 - 2 * (y * y + z * z));
					ez = 0;
				}
				return new Vector3 (Wrap (ex * Mathf.Rad2Deg), Wrap (ey * Mathf.Rad2Deg), Wrap (ez * Mathf.Rad2Deg));
			}
			set { this = Euler (value); }
		}

		static float Wrap (float a) => ((a % 360) + 360) % 360;

		public static Quaternion Inverse (Quaternion q) => new Quaternion (-q.x, -q.y, -q.z, q.w);

		/// <summary>
		/// Only the default up of Unity's LookRotation is supported: roll is always 0 and the up
		/// axis stays world up.
		/// </summary>
		public static Quaternion LookRotation (Vector3 forward)
		{
			if (forward.sqrMagnitude < 1e-10f)
				return identity;
			forward = forward.normalized;
			return Euler (-Mathf.Asin (forward.y) * Mathf.Rad2Deg, Mathf.Atan2 (forward.x, forward.z) * Mathf.Rad2Deg, 0);
		}

		public static float Dot (Quaternion a, Quaternion b) => a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w;

		public static float Angle (Quaternion a, Quaternion b) => Mathf.Acos (Mathf.Min (Math.Abs (Dot (a, b)), 1)) * 2 * Mathf.Rad2Deg;

		public static Quaternion Slerp (Quaternion a, Quaternion b, float t)
		{
			t = Mathf.Clamp01 (t);
			float d = Dot (a, b);
			if (d < 0) {
				b = new Quaternion (-b.x, -b.y, -b.z, -b.w);
				d = -d;
			}
			float wa = 1 - t, wb = t;
			if (d < 0.9995f) {
				float th = Mathf.Acos (d), s = Mathf.Sin (th);
				wa = Mathf.Sin ((1 - t) * th) / s;
				wb = Mathf.Sin (t * th) / s;
			}
			var q = new Quaternion (a.x * wa + b.x * wb, a.y * wa + b.y * wb, a.z * wa + b.z * wb, a.w * wa + b.w * wb);
			float n = Mathf.Sqrt (Dot (q, q));
			return new Quaternion (q.x / n, q.y / n, q.z / n, q.w / n);
		}

		public static Quaternion RotateTowards (Quaternion from, Quaternion to, float maxDegrees)
		{
			float angle = Angle (from, to);
			return angle < 1e-3f ? to : Slerp (from, to, Mathf.Min (1, maxDegrees / angle));
		}

		public static Quaternion operator * (Quaternion a, Quaternion b) => new Quaternion (
			a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
			a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
			a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x,
			a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

		public static Vector3 operator * (Quaternion q, Vector3 v)
		{
			var u = new Vector3 (q.x, q.y, q.z);
			Vector3 t = Vector3.Cross (u, v) * 2;
			return v + t * q.w + Vector3.Cross (u, t);
		}

		public override string ToString () => eulerAngles.ToString ();
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color (float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public static Color black => new Color (0, 0, 0);
		public static Color white => new Color (1, 1, 1);
		public static Color green => new Color (0, 1, 0);
		public static Color yellow => new Color (1, 0.92f, 0.016f);
	}

	public struct Rect
	{
		public float x, y, width, height;
		public Rect (float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
	}

	public static class Mathf
	{
		public const float PI = (float)Math.PI, Deg2Rad = PI / 180, Rad2Deg = 180 / PI, Infinity = float.PositiveInfinity;
		public static float Sin (float f) => (float)Math.Sin (f);
		public static float Cos (float f) => (float)Math.Cos (f);
		public static float Asin (float f) => (float)Math.Asin (f);
		public static float Acos (float f) => (float)Math.Acos (f);
		public static float Tan (float f) => (float)Math.Tan (f);
		public static float Atan (float f) => (float)Math.Atan (f);
		public static float Atan2 (float y, float x) => (float)Math.Atan2 (y, x);
		public static float Sqrt (float f) => (float)Math.Sqrt (f);
		public static float Abs (float f) => Math.Abs (f);
		public static float Min (float a, float b) => Math.Min (a, b);
		public static float Max (float a, float b) => Math.Max (a, b);
		public static float Clamp (float v, float min, float max) => v < min ? min : v > max ? max : v;
		public static float Clamp01 (float v) => Clamp (v, 0, 1);
		public static int FloorToInt (float f) => (int)Math.Floor (f);
	}

	public static class Random
	{
		/// <summary>
		/// Seeded with 0, so every run repeats the same numbers until InitState is called, whereas
		/// Unity seeds differently on each launch.
		/// </summary>
		static System.Random rng = new System.Random (0);
		public static void InitState (int seed) { rng = new System.Random (seed); }
		/// <summary>
		/// NextDouble never returns 1, so value here stays below 1, while Unity's value can be 1.
		/// </summary>
		public static float value => (float)rng.NextDouble ();
		// The int form leaves the max out, the float form keeps it, as in Unity.
		public static int Range (int min, int max) => max <= min ? min : rng.Next (min, max);
		public static float Range (float min, float max) => min + (max - min) * value;
	}

	public struct Plane
	{
		public Vector3 normal;
		public float distance;
		public Plane (Vector3 inNormal, Vector3 inPoint) { normal = inNormal.normalized; distance = -Vector3.Dot (normal, inPoint); }
		public float GetDistanceToPoint (Vector3 p) => Vector3.Dot (normal, p) + distance;
	}

	public struct Bounds
	{
		public Vector3 center, size;
		public Bounds (Vector3 center, Vector3 size) { this.center = center; this.size = size; }
		public Vector3 extents => size / 2;
	}

	public static class GeometryUtility
	{
		// The six planes of the camera's view, their normals pointing inward.
		public static Plane[] CalculateFrustumPlanes (Camera cam)
		{
			Transform t = cam.transform;
			Vector3 p = t.position, f = t.forward, r = t.right, u = t.up;
			float v = cam.fieldOfView * Mathf.Deg2Rad / 2, h = Mathf.Atan (Mathf.Tan (v) * cam.aspect);
			return new[] {
				new Plane (r * Mathf.Cos (h) + f * Mathf.Sin (h), p),
				new Plane (r * -Mathf.Cos (h) + f * Mathf.Sin (h), p),
				new Plane (u * Mathf.Cos (v) + f * Mathf.Sin (v), p),
				new Plane (u * -Mathf.Cos (v) + f * Mathf.Sin (v), p),
				new Plane (f, p + f * cam.nearClipPlane),
				new Plane (-f, p + f * cam.farClipPlane)
			};
		}

		public static bool TestPlanesAABB (Plane[] planes, Bounds b)
		{
			foreach (Plane pl in planes) {
				Vector3 e = b.extents;
				float r = e.x * Math.Abs (pl.normal.x) + e.y * Math.Abs (pl.normal.y) + e.z * Math.Abs (pl.normal.z);
				if (pl.GetDistanceToPoint (b.center) + r < 0)
					return false;
			}
			return true;
		}
	}
}
