// Stand-in for the Unity engine's math types (Unity can't be had here): only what the scripts, the
// iTween stand-in, the start and the tests call. Unity's conventions: y up, z forward, Euler angles
// in degrees, turned about z, then x, then y. System.Numerics does the arithmetic.
using N = System.Numerics;

namespace UnityEngine {
	public struct Vector3 {
		public float x;
		public float y;
		public float z;

		public Vector3(float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}
		internal Vector3(N.Vector3 v) : this(v.X, v.Y, v.Z) {}
		internal N.Vector3 n => new N.Vector3(x, y, z);

		public static Vector3 forward => new Vector3(0, 0, 1);
		public static Vector3 up => new Vector3(0, 1, 0);

		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.n + b.n);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.n - b.n);
		public static Vector3 operator *(Vector3 a, float f) => new Vector3(a.n * f);
		public static Vector3 operator /(Vector3 a, float f) => new Vector3(a.n / f);

		public static float Distance(Vector3 a, Vector3 b) => N.Vector3.Distance(a.n, b.n);
		public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => new Vector3(N.Vector3.Lerp(a.n, b.n, System.Math.Clamp(t, 0, 1)));

		public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
	}

	public struct Quaternion {
		internal N.Quaternion q;

		internal Quaternion(N.Quaternion q) {
			this.q = q;
		}
		internal static Quaternion identity => new Quaternion(N.Quaternion.Identity);

		const float to_rad = System.MathF.PI / 180;

		public static Quaternion Euler(Vector3 e) => new Quaternion(N.Quaternion.CreateFromYawPitchRoll(e.y * to_rad, e.x * to_rad, e.z * to_rad));

		/// <summary>Faces along the direction with y up; a zero direction gives no turn.</summary>
		public static Quaternion LookRotation(Vector3 forward) {
			float length = forward.n.Length();
			if (length < 1e-6f) return identity;
			float pitch = System.MathF.Asin(System.Math.Clamp(-forward.y / length, -1, 1));
			return new Quaternion(N.Quaternion.CreateFromYawPitchRoll(System.MathF.Atan2(forward.x, forward.z), pitch, 0));
		}

		public static Quaternion Slerp(Quaternion a, Quaternion b, float t) => new Quaternion(N.Quaternion.Slerp(a.q, b.q, System.Math.Clamp(t, 0, 1)));

		/// <summary>The angles that Euler turns back into this rotation, each in 0..360.</summary>
		public Vector3 eulerAngles {
			get {
				N.Vector3 forward = N.Vector3.Transform(N.Vector3.UnitZ, q);
				N.Vector3 up = N.Vector3.Transform(N.Vector3.UnitY, q);
				N.Vector3 right = N.Vector3.Transform(N.Vector3.UnitX, q);
				float x = System.MathF.Asin(System.Math.Clamp(-forward.Y, -1, 1));
				float y = System.MathF.Atan2(forward.X, forward.Z);
				float z = System.MathF.Atan2(right.Y, up.Y);
				if (System.MathF.Abs(forward.Y) > 0.9999f) {
					// Facing straight up or down: the turn about y and z is one; put it all in y.
					y = System.MathF.Atan2(-right.Z, right.X);
					z = 0;
				}
				return new Vector3(degrees(x), degrees(y), degrees(z));
			}
		}
		static float degrees(float rad) => ((rad / to_rad) % 360 + 360) % 360;

		public static Vector3 operator *(Quaternion r, Vector3 v) => new Vector3(N.Vector3.Transform(v.n, r.q));
	}

	public struct Color {
		public float r;
		public float g;
		public float b;
		public float a;

		public Color(float r, float g, float b, float a) {
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}
	}

	public static class Random {
		static readonly System.Random source = new System.Random();

		/// <summary>A value between the bounds, both included, given in either order.</summary>
		public static float Range(float a, float b) => a + (b - a) * (source.Next(0x1000001) / (float)0x1000000);

		/// <summary>From a up to b, b left out.</summary>
		public static int Range(int a, int b) => source.Next(a, b);
	}
}
