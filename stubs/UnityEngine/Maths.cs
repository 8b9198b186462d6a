// Stand-in for Unity's maths types (Vector3, Quaternion, Color, Rect, Ray, Mathf); the rotation
// maths is handed to System.Numerics.
using System;
using System.Globalization;
using N = System.Numerics;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 one
        {
            get { return new Vector3(1, 1, 1); }
        }

        public static Vector3 forward
        {
            get { return new Vector3(0, 0, 1); }
        }

        public void Scale(Vector3 scale)
        {
            this.x *= scale.x;
            this.y *= scale.y;
            this.z *= scale.z;
        }

        internal N.Vector3 N
        {
            get { return new N.Vector3(this.x, this.y, this.z); }
        }

        internal static Vector3 From(N.Vector3 v)
        {
            return new Vector3(v.X, v.Y, v.Z);
        }

        public static Vector3 operator +(Vector3 a, Vector3 b)
        {
            return From(a.N + b.N);
        }

        public static Vector3 operator -(Vector3 a, Vector3 b)
        {
            return From(a.N - b.N);
        }

        public static Vector3 operator *(Vector3 a, float f)
        {
            return From(a.N * f);
        }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1})", this.x, this.y, this.z);
        }
    }

    public struct Quaternion
    {
        public float x;
        public float y;
        public float z;
        public float w;

        private Quaternion(N.Quaternion q)
        {
            this.x = q.X;
            this.y = q.Y;
            this.z = q.Z;
            this.w = q.W;
        }

        private N.Quaternion N
        {
            get { return new N.Quaternion(this.x, this.y, this.z, this.w); }
        }

        public static Quaternion identity
        {
            get { return new Quaternion(System.Numerics.Quaternion.Identity); }
        }

        /// <summary>
        /// Degrees, applied as Unity does: z, then x, then y.
        /// </summary>
        public static Quaternion Euler(float x, float y, float z)
        {
            float r = MathF.PI / 180;
            return new Quaternion(System.Numerics.Quaternion.CreateFromYawPitchRoll(y * r, x * r, z * r));
        }

        public static float Angle(Quaternion a, Quaternion b)
        {
            float dot = Math.Min(Math.Abs(System.Numerics.Quaternion.Dot(a.N, b.N)), 1);
            return 2 * MathF.Acos(dot) * 180 / MathF.PI;
        }

        public static Quaternion Inverse(Quaternion q)
        {
            return new Quaternion(System.Numerics.Quaternion.Inverse(q.N));
        }

        public static Quaternion RotateTowards(Quaternion from, Quaternion to, float maxDegreesDelta)
        {
            float angle = Angle(from, to);
            if (angle == 0)
            {
                return to;
            }
            return new Quaternion(System.Numerics.Quaternion.Slerp(from.N, to.N, Math.Min(1, maxDegreesDelta / angle)));
        }

        public static Quaternion operator *(Quaternion a, Quaternion b)
        {
            return new Quaternion(a.N * b.N);
        }

        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            return Vector3.From(System.Numerics.Vector3.Transform(v.N, q.N));
        }
    }

    public struct Color
    {
        public float r;
        public float g;
        public float b;
        public float a;

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color red
        {
            get { return new Color(1, 0, 0, 1); }
        }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", this.r, this.g, this.b, this.a);
        }
    }

    public struct Rect
    {
        public float x;
        public float y;
        public float width;
        public float height;

        public Rect(float x, float y, float width, float height)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }
    }

    public struct Ray
    {
        public Vector3 origin;
        public Vector3 direction;
    }

    public static class Mathf
    {
        public static float Clamp(float value, float min, float max)
        {
            // Math.Clamp throws when min is greater than max, unlike Unity's Mathf.Clamp, which
            // does not throw.
            return Math.Clamp(value, min, max);
        }

        public static float Floor(float f)
        {
            return MathF.Floor(f);
        }

        public static float Ceil(float f)
        {
            return MathF.Ceiling(f);
        }

        public static int FloorToInt(float f)
        {
            return (int)MathF.Floor(f);
        }

        public static float Pow(float f, float p)
        {
            return MathF.Pow(f, p);
        }

        /// <summary>
        /// t is clamped to 0..1.
        /// </summary>
        public static float Lerp(float a, float b, float t)
        {
            return a + (b - a) * Clamp(t, 0, 1);
        }
    }
}
