// Stand-in for the Unity engine, written for this project: the value types and maths that the
// scripts of src/ use. Not the engine's code.
using System;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

        public static Vector3 zero => default;
        public static Vector3 up => new Vector3(0, 1, 0);
        public static Vector3 right => new Vector3(1, 0, 0);

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static Vector3 operator /(Vector3 a, float d) => new Vector3(a.x / d, a.y / d, a.z / d);

        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * Mathf.Clamp(t, 0, 1);

        public static float Distance(Vector3 a, Vector3 b)
        {
            var d = a - b;
            return MathF.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z);
        }

        public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
    }

    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y) { this.x = x; this.y = y; }
    }

    // Kept as Euler angles in degrees, turned about z, then x, then y, as the engine does.
    public struct Quaternion
    {
        /// <summary>
        /// Angles read back as given, unlike Unity, which reports eulerAngles within 0 to 360:
        /// Euler(0, -90, 0) gives y -90 here and 270 in Unity.
        /// </summary>
        public Vector3 eulerAngles;

        public static Quaternion identity => default;

        public static Quaternion Euler(float x, float y, float z) => new Quaternion { eulerAngles = new Vector3(x, y, z) };

        public static Vector3 operator *(Quaternion rotation, Vector3 point)
        {
            Turn(ref point.x, ref point.y, rotation.eulerAngles.z);
            Turn(ref point.y, ref point.z, rotation.eulerAngles.x);
            Turn(ref point.z, ref point.x, rotation.eulerAngles.y);
            return point;
        }

        static void Turn(ref float a, ref float b, float degrees)
        {
            float r = degrees * MathF.PI / 180, cos = MathF.Cos(r), sin = MathF.Sin(r);
            (a, b) = (a * cos - b * sin, a * sin + b * cos);
        }
    }

    public static class Mathf
    {
        public static float Clamp(float value, float min, float max) => value < min ? min : value > max ? max : value;
        public static float Sin(float f) => MathF.Sin(f);
        public static float Abs(float f) => MathF.Abs(f);
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();

        // Both ends can come up.
        public static float Range(float minInclusive, float maxInclusive) =>
            minInclusive + (maxInclusive - minInclusive) * random.Next(int.MaxValue) / (int.MaxValue - 1f);

        public static int Range(int minInclusive, int maxExclusive) => random.Next(minInclusive, maxExclusive);
    }
}
