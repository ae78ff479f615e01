// Stand-in for Unity's math types (UnityEngine): vectors, rotations, Mathf and Random, as far as the scripts use them.
namespace UnityEngine {
	public struct Vector2 {
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public override string ToString() { return string.Format("({0:F1}, {1:F1})", x, y); }
	}

	public struct Vector3 {
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 zero { get { return new Vector3(0f, 0f, 0f); } }
		public static Vector3 back { get { return new Vector3(0f, 0f, -1f); } }
		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static Vector3 operator *(float d, Vector3 a) { return a * d; }
		public override string ToString() { return string.Format("({0:F1}, {1:F1}, {2:F1})", x, y, z); }
	}

	public struct Quaternion {
		public float x, y, z, w;
		public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
		public static Quaternion identity { get { return new Quaternion(0f, 0f, 0f, 1f); } }
		// degrees about z, then x, then y, as Unity turns
		public static Quaternion Euler(float x, float y, float z) { return Axis(0f, 1f, 0f, y) * Axis(1f, 0f, 0f, x) * Axis(0f, 0f, 1f, z); }
		static Quaternion Axis(float ax, float ay, float az, float degrees) {
			float s = Mathf.Sin(degrees * 0.5f * Mathf.Deg2Rad), c = (float)System.Math.Cos(degrees * 0.5f * Mathf.Deg2Rad);
			return new Quaternion(ax * s, ay * s, az * s, c);
		}
		public static Quaternion operator *(Quaternion a, Quaternion b) {
			return new Quaternion(a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y, a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
				a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w, a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		}
		public static Vector3 operator *(Quaternion q, Vector3 v) {
			Quaternion p = q * new Quaternion(v.x, v.y, v.z, 0f) * new Quaternion(-q.x, -q.y, -q.z, q.w);
			return new Vector3(p.x, p.y, p.z);
		}
		public override string ToString() { return string.Format("({0:F2}, {1:F2}, {2:F2}, {3:F2})", x, y, z, w); }
	}

	// nothing is drawn, so a rectangle and the GUI matrix keep nothing
	public struct Rect {
		public Rect(float x, float y, float width, float height) { }
	}

	public struct Matrix4x4 {
		/// <summary>
		/// This stub returns an all-zero matrix whatever the vector, unlike Unity, which puts the
		/// vector's components on the diagonal.
		/// </summary>
		public static Matrix4x4 Scale(Vector3 v) { return new Matrix4x4(); }
	}

	public static class Mathf {
		public const float Deg2Rad = (float)(System.Math.PI / 180.0);
		public static float Abs(float f) { return System.Math.Abs(f); }
		public static float Sin(float f) { return (float)System.Math.Sin(f); }
	}

	public static class Random {
		// the host or a test may hand in another source of numbers
		public static System.Random source = new System.Random();
		public static int Range(int min, int max) { return source.Next(min, max); }
		/// <summary>
		/// Unlike Unity, whose insideUnitSphere gives a point within radius 1, this stub gives each
		/// axis its own value from -0.5 up to 0.5, so points fill a cube.
		/// </summary>
		public static Vector3 insideUnitSphere {
			get { return new Vector3((float)source.NextDouble() - 0.5f, (float)source.NextDouble() - 0.5f, (float)source.NextDouble() - 0.5f); }
		}
	}
}
