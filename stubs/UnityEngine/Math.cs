// Stand-in for the Unity engine's value types and math: Vector3, Quaternion, Color, Mathf and
// Random, with the members the game's scripts call.
using System;
using System.Globalization;

namespace UnityEngine
{
	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 zero => new Vector3(0, 0, 0);
		public static Vector3 one => new Vector3(1, 1, 1);
		public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);
		public Vector3 normalized => magnitude > 1e-5f ? this / magnitude : zero;

		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
		public static Vector3 operator *(float d, Vector3 a) => a * d;
		public static Vector3 operator /(Vector3 a, float d) => new Vector3(a.x / d, a.y / d, a.z / d);
		public static bool operator ==(Vector3 a, Vector3 b) => (a - b).magnitude < 1e-5f;
		public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);
		public override bool Equals(object o) => o is Vector3 v && this == v;
		public override int GetHashCode() => (x, y, z).GetHashCode();

		public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;

		public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
		{
			Vector3 d = target - current;
			return d.magnitude <= maxDistanceDelta ? target : current + d / d.magnitude * maxDistanceDelta;
		}

		public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", x, y, z);
	}

	public struct Quaternion
	{
		public float x, y, z, w;

		public Quaternion(float x, float y, float z, float w)
		{
			this.x = x;
			this.y = y;
			this.z = z;
			this.w = w;
		}

		// Unity's order: z, then x, then y; the quaternion is normalised first.
		public Vector3 eulerAngles
		{
			get
			{
				double n = Math.Sqrt(x * x + y * y + z * z + w * w), qx = x / n, qy = y / n, qz = z / n, qw = w / n;
				double ex = Math.Asin(Math.Clamp(2 * (qw * qx - qy * qz), -1, 1));
				double ey = Math.Atan2(2 * (qw * qy + qx * qz), 1 - 2 * (qx * qx + qy * qy));
				double ez = Math.Atan2(2 * (qw * qz + qx * qy), 1 - 2 * (qx * qx + qz * qz));
				return new Vector3(Deg(ex), Deg(ey), Deg(ez));
			}
		}

		static float Deg(double radians) => Mathf.Repeat((float)(radians * 180 / Math.PI), 360);
	}

	public struct Color
	{
		public float r, g, b, a;

		public Color(float r, float g, float b, float a = 1)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public static Color yellow => new Color(1, 0.92f, 0.016f);
		public static Color red => new Color(1, 0, 0);
		public static Color white => new Color(1, 1, 1);

		public override string ToString() => string.Format(CultureInfo.InvariantCulture, "RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a);
	}

	public static class Mathf
	{
		/// <summary>
		/// Unity clamps this result into 0..length, which this stub does not, so float rounding can
		/// give exactly length here where Unity gives at most length.
		/// </summary>
		public static float Repeat(float t, float length) => t - (float)Math.Floor(t / length) * length;

		public static float PingPong(float t, float length)
		{
			t = Repeat(t, length * 2);
			return length - Math.Abs(t - length);
		}

		/// <summary>
		/// Unlike Unity, which returns target itself once the turn left is within maxDelta, this
		/// returns current plus the short-way difference, so it can differ from target by whole
		/// turns: current 350, target 10 and maxDelta 30 give 370 here and 10 in Unity.
		/// </summary>
		public static float MoveTowardsAngle(float current, float target, float maxDelta)
		{
			float delta = Repeat(target - current, 360);
			if (delta > 180)
				delta -= 360;
			return Math.Abs(delta) <= maxDelta ? current + delta : current + Math.Sign(delta) * maxDelta;
		}

		public static int RoundToInt(float f) => (int)Math.Round(f);
	}

	public static class Random
	{
		static readonly System.Random random = new System.Random();

		// The int form leaves out max; the float form takes any value between the two.
		public static int Range(int min, int max) => max > min ? random.Next(min, max) : min;
		public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
	}
}
