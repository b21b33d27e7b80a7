// Stand-in for the engine's (Unity's) math types: only the members this project calls.
// Rotation arithmetic is handed to System.Numerics, whose yaw-pitch-roll order matches Euler's.
using N = System.Numerics;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;
		public Vector2 (float x, float y) { this.x = x; this.y = y; }
		public static implicit operator Vector2 (Vector3 v) => new Vector2 (v.x, v.y);
		public static implicit operator Vector3 (Vector2 v) => new Vector3 (v.x, v.y, 0);
		public override string ToString () => $"({x:0.##}, {y:0.##})";
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3 (float x, float y, float z = 0) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 up => new Vector3 (0, 1, 0);
		public static Vector3 forward => new Vector3 (0, 0, 1);
		public static Vector3 operator + (Vector3 a, Vector3 b) => new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator - (Vector3 a, Vector3 b) => new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator * (Vector3 a, float d) => new Vector3 (a.x * d, a.y * d, a.z * d);
		public static Vector3 operator * (float d, Vector3 a) => a * d;
		public override string ToString () => $"({x:0.##}, {y:0.##}, {z:0.##})";

		// Critically damped spring towards target over about smoothTime seconds of game time.
		public static Vector3 SmoothDamp (Vector3 current, Vector3 target, ref Vector3 currentVelocity, float smoothTime)
		{
			// Unlike Unity's SmoothDamp, this has no maxSpeed parameter and no check against
			// overshooting the target.
			float omega = 2f / smoothTime, x = omega * Time.deltaTime;
			float exp = 1f / (1f + x + 0.48f * x * x + 0.235f * x * x * x);
			Vector3 change = current - target;
			Vector3 temp = (currentVelocity + change * omega) * Time.deltaTime;
			currentVelocity = (currentVelocity - temp * omega) * exp;
			return target + (change + temp) * exp;
		}
	}

	public struct Quaternion
	{
		internal N.Quaternion q;
		Quaternion (N.Quaternion q) { this.q = q; }
		public static Quaternion identity => new Quaternion (N.Quaternion.Identity);
		public static Quaternion Euler (float x, float y, float z) => new Quaternion (N.Quaternion.CreateFromYawPitchRoll (y * Mathf.Deg2Rad, x * Mathf.Deg2Rad, z * Mathf.Deg2Rad));
		public static Quaternion Euler (Vector3 e) => Euler (e.x, e.y, e.z);
		public static Quaternion Inverse (Quaternion r) => new Quaternion (N.Quaternion.Inverse (r.q));
		public static Quaternion operator * (Quaternion a, Quaternion b) => new Quaternion (a.q * b.q);
		public static Vector3 operator * (Quaternion r, Vector3 v)
		{
			N.Vector3 t = N.Vector3.Transform (new N.Vector3 (v.x, v.y, v.z), r.q);
			return new Vector3 (t.X, t.Y, t.Z);
		}
		public Vector3 eulerAngles => new Vector3 (Degrees (Mathf.Asin (2 * (q.W * q.X - q.Y * q.Z))),
			Degrees (Mathf.Atan2 (2 * (q.X * q.Z + q.W * q.Y), 1 - 2 * (q.X * q.X + q.Y * q.Y))),
			Degrees (Mathf.Atan2 (2 * (q.X * q.Y + q.W * q.Z), 1 - 2 * (q.X * q.X + q.Z * q.Z))));
		static float Degrees (float radians) => (radians * Mathf.Rad2Deg % 360 + 360) % 360;
		public override string ToString () => eulerAngles.ToString ();
	}

	// Only the rotation part of a transform's matrix: this stand-in has no scale.
	public struct Matrix4x4
	{
		internal Quaternion rotation;
		public Vector3 MultiplyVector (Vector3 v) => rotation * v;
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color (float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public override string ToString () => $"RGBA({r:0.##}, {g:0.##}, {b:0.##}, {a:0.##})";
	}

	public struct Rect
	{
		public float x, y, width, height;
		public Rect (float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
		public Vector2 center => new Vector2 (x + width / 2, y + height / 2);
		public bool Contains (Vector2 p) => p.x >= x && p.x < x + width && p.y >= y && p.y < y + height;
	}

	public static class Mathf
	{
		public const float Rad2Deg = 180f / System.MathF.PI, Deg2Rad = System.MathF.PI / 180f;
		public static float Clamp (float value, float min, float max) => value < min ? min : value > max ? max : value;
		public static float Lerp (float a, float b, float t) => a + (b - a) * Clamp (t, 0, 1);
		public static float Atan2 (float y, float x) => System.MathF.Atan2 (y, x);
		/// <summary>
		/// This clamps its argument to -1..1, unlike Unity's Mathf.Asin, which returns NaN outside
		/// that range.
		/// </summary>
		public static float Asin (float f) => System.MathF.Asin (Clamp (f, -1, 1));
		public static float Repeat (float t, float length) => Clamp (t - System.MathF.Floor (t / length) * length, 0, length);
		public static float PingPong (float t, float length) => length - System.MathF.Abs (Repeat (t, length * 2) - length);
		public static float DeltaAngle (float current, float target)
		{
			float delta = Repeat (target - current, 360);
			return delta > 180 ? delta - 360 : delta;
		}
	}
}
