// Stand-in for the Unity engine: vectors, rotations, colours, rects, Mathf and Random (own code, not Unity's).
namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;

		public Vector2(float x, float y) { this.x = x; this.y = y; }

		public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
		public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
	}

	// Holds Euler angles in degrees; the game turns about Z only.
	public struct Quaternion
	{
		Vector3 m_Euler;

		public static Quaternion Euler(Vector3 euler) { return new Quaternion { m_Euler = euler }; }

		public Vector3 eulerAngles { get { return new Vector3(Wrap(m_Euler.x), Wrap(m_Euler.y), Wrap(m_Euler.z)); } }

		static float Wrap(float degrees) { return ((degrees % 360) + 360) % 360; }
	}

	public struct Color
	{
		public float r, g, b, a;

		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }

		public static Color white { get { return new Color(1, 1, 1, 1); } }
		public static Color red { get { return new Color(1, 0, 0, 1); } }
	}

	public struct Rect
	{
		public float x, y, width, height;

		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
	}

	public static class Mathf
	{
		public const float PI = (float)System.Math.PI;

		public static float Sin(float f) { return (float)System.Math.Sin(f); }
		public static float Abs(float f) { return System.Math.Abs(f); }
		public static float Atan2(float y, float x) { return (float)System.Math.Atan2(y, x); }

		// t is clamped to [0, 1].
		public static float Lerp(float a, float b, float t) { return a + (b - a) * System.Math.Clamp(t, 0f, 1f); }
	}

	public static class Random
	{
		static System.Random s_Generator = new System.Random();

		public static void InitState(int seed) { s_Generator = new System.Random(seed); }

		// The maximum is excluded.
		public static int Range(int min, int max) { return max > min ? s_Generator.Next(min, max) : min; }

		/// <summary>
		/// Never returns max, since NextDouble stays below 1, unlike Unity, whose float Range can
		/// return max.
		/// </summary>
		public static float Range(float min, float max) { return min + (float)s_Generator.NextDouble() * (max - min); }
	}
}
