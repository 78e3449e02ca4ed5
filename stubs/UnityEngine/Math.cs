// A stand-in for the Unity engine: its vector, rotation, colour and math types, only the members that the project calls.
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
        public float magnitude => Magnitude(this);
        // as in Unity, a vector too short to normalize gives zero
        public Vector3 normalized => magnitude > 1e-5f ? this / magnitude : zero;

        public static float Magnitude(Vector3 v) => MathF.Sqrt(Dot(v, v));
        public static float Distance(Vector3 a, Vector3 b) => Magnitude(a - b);
        public static float Dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;
        public static Vector3 Cross(Vector3 a, Vector3 b) =>
            new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static Vector3 operator *(float d, Vector3 a) => a * d;
        public static Vector3 operator /(Vector3 a, float d) => new Vector3(a.x / d, a.y / d, a.z / d);
        // approximate, as Unity documents: closer than 1e-5
        public static bool operator ==(Vector3 a, Vector3 b) => Distance(a, b) < 1e-5f;
        public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);
        /// <summary>
        /// Equals goes through the approximate ==, so vectors within 1e-5 count as equal, as in the
        /// tests' Assert.Equal; Unity's Vector3.Equals compares the components exactly.
        /// </summary>
        public override bool Equals(object other) => other is Vector3 v && this == v;
        public override int GetHashCode() => (x, y, z).GetHashCode();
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

        public static Quaternion identity => new Quaternion(0, 0, 0, 1);
    }

    public static class Mathf
    {
        public static float Abs(float f) => Math.Abs(f);
        public static float Pow(float f, float p) => MathF.Pow(f, p);
        // rounds half to even, as Unity does
        public static int RoundToInt(float f) => (int)Math.Round(f);
    }

    public struct Color
    {
        public float r, g, b, a;

        public static Color green => new Color { g = 1, a = 1 };
        public static Color blue => new Color { b = 1, a = 1 };
    }
}
