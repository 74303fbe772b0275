// Stand-in for Unity's math types: Vector2, Vector3, Quaternion, Rect, Color, Mathf and Random.
using System;

namespace UnityEngine
{
	/// <summary>
	/// Float math for vectors, rotations, colours and random numbers, following Unity's value
	/// types. Vector3 and Quaternion interpolations clamp t with Mathf.Clamp01. A quaternion turns
	/// a vector as q·v·q⁻¹, with the conjugate as the inverse, so only unit quaternions (such as
	/// AngleAxis, Euler, Lerp and Slerp give) leave the vector's length unchanged.
	/// </summary>
	public struct Vector2
	{
		public float x, y;

		public Vector2(float x, float y) { this.x = x; this.y = y; }

		public static Vector2 zero { get { return new Vector2(0f, 0f); } }

		public static Vector2 one { get { return new Vector2(1f, 1f); } }

		public float magnitude { get { return (float)Math.Sqrt(x * x + y * y); } }

		public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0f); }

		public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }

		public static Vector2 operator -(Vector2 a, Vector2 b) { return new Vector2(a.x - b.x, a.y - b.y); }

		public static Vector2 operator -(Vector2 v) { return new Vector2(-v.x, -v.y); }

		public static Vector2 operator *(Vector2 a, float d) { return new Vector2(a.x * d, a.y * d); }
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

		public static Vector3 zero { get { return new Vector3(0f, 0f, 0f); } }

		public static Vector3 one { get { return new Vector3(1f, 1f, 1f); } }

		public static Vector3 forward { get { return new Vector3(0f, 0f, 1f); } }

		public static Vector3 up { get { return new Vector3(0f, 1f, 0f); } }

		public static Vector3 down { get { return new Vector3(0f, -1f, 0f); } }

		public static Vector3 right { get { return new Vector3(1f, 0f, 0f); } }

		public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }

		public Vector3 normalized { get { float m = magnitude; return m > 1e-5f ? this * (1f / m) : zero; } }

		public void Normalize() { this = normalized; }

		public static Vector3 Scale(Vector3 a, Vector3 b) { return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z); }

		public static float Distance(Vector3 a, Vector3 b) { return (a - b).magnitude; }

		public static Vector3 Lerp(Vector3 a, Vector3 b, float t) { return a + (b - a) * Mathf.Clamp01(t); }

		public static Vector3 Min(Vector3 a, Vector3 b) { return new Vector3(Math.Min(a.x, b.x), Math.Min(a.y, b.y), Math.Min(a.z, b.z)); }

		public static Vector3 Max(Vector3 a, Vector3 b) { return new Vector3(Math.Max(a.x, b.x), Math.Max(a.y, b.y), Math.Max(a.z, b.z)); }

		public static float Dot(Vector3 a, Vector3 b) { return a.x * b.x + a.y * b.y + a.z * b.z; }

		public static Vector3 ClampMagnitude(Vector3 v, float maxLength)
		{
			float length = v.magnitude;
			return length > maxLength ? v * (maxLength / length) : v;
		}

		/// <summary>Turns a toward b by the angle between them times t, its length going linearly from a's to b's.</summary>
		public static Vector3 Slerp(Vector3 a, Vector3 b, float t)
		{
			t = Mathf.Clamp01(t);
			float ma = a.magnitude, mb = b.magnitude;
			if (ma < 1e-6f || mb < 1e-6f) return Lerp(a, b, t);
			Vector3 na = a * (1f / ma), nb = b * (1f / mb);
			float dot = Mathf.Clamp(Dot(na, nb), -1f, 1f);
			Vector3 side = nb - na * dot;
			if (side.magnitude < 1e-6f)
			{
				if (dot > 0f) return Lerp(a, b, t);
				// Opposite directions: turn about an axis at right angles to a, level where a is not upright.
				side = Mathf.Abs(na.y) < 0.99f ? new Vector3(na.z, 0f, -na.x) : Vector3.right - na * na.x;
			}
			double angle = Math.Acos(dot) * t;
			Vector3 direction = na * (float)Math.Cos(angle) + side * ((float)Math.Sin(angle) / side.magnitude);
			return direction * (ma + (mb - ma) * t);
		}

		/// <summary>From current toward target by at most maxDistanceDelta, never past it.</summary>
		public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
		{
			Vector3 delta = target - current;
			float distance = delta.magnitude;
			if (distance <= maxDistanceDelta || distance == 0f) return target;
			return current + delta * (maxDistanceDelta / distance);
		}

		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }

		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }

		public static Vector3 operator -(Vector3 v) { return new Vector3(-v.x, -v.y, -v.z); }

		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }

		public static Vector3 operator *(float d, Vector3 a) { return a * d; }

		/// <summary>Equal within Unity's 1e-5 tolerance.</summary>
		public static bool operator ==(Vector3 a, Vector3 b) { return (a - b).magnitude < 1e-5f; }

		public static bool operator !=(Vector3 a, Vector3 b) { return !(a == b); }

		public override bool Equals(object other) { return other is Vector3 v && x == v.x && y == v.y && z == v.z; }

		public override int GetHashCode() { return x.GetHashCode() ^ (y.GetHashCode() << 2) ^ (z.GetHashCode() >> 2); }

		public override string ToString() { return "(" + x.ToString("F1") + ", " + y.ToString("F1") + ", " + z.ToString("F1") + ")"; }
	}

	public struct Quaternion
	{
		public float x, y, z, w;

		public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

		public static Quaternion identity { get { return new Quaternion(0f, 0f, 0f, 1f); } }

		public static Quaternion Inverse(Quaternion q) { return new Quaternion(-q.x, -q.y, -q.z, q.w); }

		/// <summary>Degrees about z, then x, then y, as Unity turns them.</summary>
		public static Quaternion Euler(float x, float y, float z) { return AngleAxis(y, Vector3.up) * AngleAxis(x, Vector3.right) * AngleAxis(z, Vector3.forward); }

		public static Quaternion Euler(Vector3 euler) { return Euler(euler.x, euler.y, euler.z); }

		/// <summary>The angles Euler takes back, each in degrees from 0 to 360.</summary>
		public Vector3 eulerAngles
		{
			get
			{
				double sx = Mathf.Clamp(-2f * (y * z - w * x), -1f, 1f);
				double ax = Math.Asin(sx);
				double ay = Math.Atan2(2f * (x * z + w * y), 1f - 2f * (x * x + y * y));
				double az = Math.Atan2(2f * (x * y + w * z), 1f - 2f * (x * x + z * z));
				return new Vector3(Degrees(ax), Degrees(ay), Degrees(az));
			}
		}

		private static float Degrees(double radians)
		{
			float degrees = (float)(radians * 180.0 / Math.PI);
			return degrees < 0f ? degrees + 360f : degrees;
		}

		/// <summary>From a to b by t, along the shorter way, normalised.</summary>
		public static Quaternion Lerp(Quaternion a, Quaternion b, float t)
		{
			t = Mathf.Clamp01(t);
			float sign = a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w < 0f ? -1f : 1f;
			return Normalized(new Quaternion(a.x + (sign * b.x - a.x) * t, a.y + (sign * b.y - a.y) * t,
				a.z + (sign * b.z - a.z) * t, a.w + (sign * b.w - a.w) * t));
		}

		/// <summary>A turn of angle degrees about axis.</summary>
		public static Quaternion AngleAxis(float angle, Vector3 axis)
		{
			double half = angle * Math.PI / 360.0;
			Vector3 a = axis * ((float)Math.Sin(half) / axis.magnitude);
			return new Quaternion(a.x, a.y, a.z, (float)Math.Cos(half));
		}

		/// <summary>Facing forward with the world's up kept up; identity for a zero vector.</summary>
		public static Quaternion LookRotation(Vector3 forward)
		{
			float length = forward.magnitude;
			// Unity also logs that the viewing vector is zero before returning identity; this stub
			// returns identity without a message.
			if (length < 1e-6f) return identity;
			float yaw = (float)(Math.Atan2(forward.x, forward.z) * 180.0 / Math.PI);
			float pitch = (float)(-Math.Asin(Mathf.Clamp(forward.y / length, -1f, 1f)) * 180.0 / Math.PI);
			return AngleAxis(yaw, Vector3.up) * AngleAxis(pitch, Vector3.right);
		}

		/// <summary>From a to b by t along the shorter arc.</summary>
		public static Quaternion Slerp(Quaternion a, Quaternion b, float t)
		{
			t = Mathf.Clamp01(t);
			float dot = a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w;
			if (dot < 0f)
			{
				dot = -dot;
				b = new Quaternion(-b.x, -b.y, -b.z, -b.w);
			}
			float wa = 1f - t, wb = t;
			if (dot < 0.9995f)
			{
				double angle = Math.Acos(dot);
				double sin = Math.Sin(angle);
				wa = (float)(Math.Sin((1f - t) * angle) / sin);
				wb = (float)(Math.Sin(t * angle) / sin);
			}
			return Normalized(new Quaternion(wa * a.x + wb * b.x, wa * a.y + wb * b.y, wa * a.z + wb * b.z, wa * a.w + wb * b.w));
		}

		private static Quaternion Normalized(Quaternion q)
		{
			float length = (float)Math.Sqrt(q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w);
			return new Quaternion(q.x / length, q.y / length, q.z / length, q.w / length);
		}

		public static Quaternion operator *(Quaternion a, Quaternion b)
		{
			return new Quaternion(
				a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
				a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
				a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x,
				a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		}

		public static Vector3 operator *(Quaternion q, Vector3 v)
		{
			Quaternion r = q * new Quaternion(v.x, v.y, v.z, 0f) * Inverse(q);
			return new Vector3(r.x, r.y, r.z);
		}
	}

	public struct Rect
	{
		public float x, y, width, height;

		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
	}

	public static class Mathf
	{
		public const float PI = (float)Math.PI;

		public const float Rad2Deg = 360f / (PI * 2f);

		public static float Sin(float f) { return (float)Math.Sin(f); }

		public static float Cos(float f) { return (float)Math.Cos(f); }

		public static float Atan2(float y, float x) { return (float)Math.Atan2(y, x); }

		public static float Clamp01(float value) { return value < 0f ? 0f : value > 1f ? 1f : value; }

		public static float Clamp(float value, float min, float max) { return value < min ? min : value > max ? max : value; }

		public static int Clamp(int value, int min, int max) { return value < min ? min : value > max ? max : value; }

		public static float Lerp(float a, float b, float t) { return a + (b - a) * Clamp01(t); }

		public static float Abs(float f) { return Math.Abs(f); }

		public static int Abs(int value) { return Math.Abs(value); }

		public static float Max(float a, float b) { return a > b ? a : b; }

		public static float Min(float a, float b) { return a < b ? a : b; }

		public static float MoveTowards(float current, float target, float maxDelta)
		{
			return Math.Abs(target - current) <= maxDelta ? target : current + Math.Sign(target - current) * maxDelta;
		}

		public static int Max(int a, int b) { return a > b ? a : b; }

		public static int CeilToInt(float f) { return (int)Math.Ceiling(f); }

		/// <summary>Goes from 0 up to length and back as t grows.</summary>
		public static float PingPong(float t, float length)
		{
			float m = t % (2f * length);
			return length - Math.Abs((m < 0f ? m + 2f * length : m) - length);
		}
	}

	public struct Color
	{
		public float r, g, b, a;

		public Color(float r, float g, float b, float a = 1f) { this.r = r; this.g = g; this.b = b; this.a = a; }

		public static Color white { get { return new Color(1f, 1f, 1f); } }
		public static Color black { get { return new Color(0f, 0f, 0f); } }
		public static Color gray { get { return new Color(0.5f, 0.5f, 0.5f); } }
		public static Color blue { get { return new Color(0f, 0f, 1f); } }
		public static Color red { get { return new Color(1f, 0f, 0f); } }
		public static Color green { get { return new Color(0f, 1f, 0f); } }
	}

	public static class Random
	{
		private static readonly System.Random s_random = new System.Random();

		/// <summary>An int in [min, max): the upper bound is excluded, as in Unity.</summary>
		public static int Range(int min, int max) { return max <= min ? min : s_random.Next(min, max); }

		/// <summary>
		/// Unlike Unity's float Range, which can return max itself, NextDouble stays below 1, so
		/// max is never returned here. Both overloads draw from one shared System.Random, not from
		/// Unity's generator.
		/// </summary>
		public static float Range(float min, float max) { return min + (float)s_random.NextDouble() * (max - min); }
	}
}
