// Stands in for the Unity engine: the vector and rotation maths that the scripts call, as Unity
// defines it (left-handed, Y up, angles in degrees).
using System;
using System.Globalization;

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

        public static Vector3 zero => new Vector3(0f, 0f, 0f);
        public static Vector3 up => new Vector3(0f, 1f, 0f);
        public static Vector3 right => new Vector3(1f, 0f, 0f);
        public static Vector3 forward => new Vector3(0f, 0f, 1f);

        public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);

        // Components by axis index, for the box tests in Physics
        internal float this[int axis]
        {
            // Any index but 0 or 1 gives z here, where Unity's indexer throws
            // IndexOutOfRangeException for an index outside 0 to 2.
            get { return axis == 0 ? x : axis == 1 ? y : z; }
            set
            {
                if (axis == 0) x = value;
                else if (axis == 1) y = value;
                else z = value;
            }
        }

        public void Set(float newX, float newY, float newZ)
        {
            x = newX;
            y = newY;
            z = newZ;
        }

        // As in Unity, a vector too small to normalize becomes zero.
        public void Normalize()
        {
            float length = magnitude;
            this = length > 1e-5f ? this / length : zero;
        }

        public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;
        public static float Dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static Vector3 operator /(Vector3 a, float d) => new Vector3(a.x / d, a.y / d, a.z / d);

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", x, y, z);
        }
    }

    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }
    }

    public struct Quaternion
    {
        float x, y, z, w;

        Quaternion(float x, float y, float z, float w)
        {
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
        }

        /// <summary>
        /// Internal here, where Unity's Quaternion.identity is public.
        /// </summary>
        internal static Quaternion identity => new Quaternion(0f, 0f, 0f, 1f);

        static Quaternion AngleAxis(float degrees, Vector3 axis)
        {
            double half = degrees * Math.PI / 360.0;
            float sin = (float)Math.Sin(half);
            return new Quaternion(axis.x * sin, axis.y * sin, axis.z * sin, (float)Math.Cos(half));
        }

        // Turns about Z, then X, then Y.
        public static Quaternion Euler(float x, float y, float z)
        {
            return AngleAxis(y, Vector3.up) * AngleAxis(x, Vector3.right) * AngleAxis(z, Vector3.forward);
        }

        // Faces along forward with no roll, keeping up = Vector3.up.
        public static Quaternion LookRotation(Vector3 forward)
        {
            float length = forward.magnitude;
            if (length < 1e-5f)
            {
                Debug.Log("Look rotation viewing vector is zero");
                return identity;
            }
            double toDegrees = 180.0 / Math.PI;
            return Euler(
                (float)(-Math.Asin(forward.y / length) * toDegrees),
                (float)(Math.Atan2(forward.x, forward.z) * toDegrees),
                0f);
        }

        // Turns from toward to by at most maxDegreesDelta, along the shorter arc.
        public static Quaternion RotateTowards(Quaternion from, Quaternion to, float maxDegreesDelta)
        {
            float dot = from.x * to.x + from.y * to.y + from.z * to.z + from.w * to.w;
            if (dot < 0f)
            {
                to = new Quaternion(-to.x, -to.y, -to.z, -to.w);
                dot = -dot;
            }
            double halfAngle = Math.Acos(Math.Min(dot, 1f));
            float angle = (float)(halfAngle * 360.0 / Math.PI);
            if (angle <= maxDegreesDelta)
            {
                return to;
            }
            double t = maxDegreesDelta / angle;
            float a = (float)(Math.Sin((1 - t) * halfAngle) / Math.Sin(halfAngle));
            float b = (float)(Math.Sin(t * halfAngle) / Math.Sin(halfAngle));
            return new Quaternion(a * from.x + b * to.x, a * from.y + b * to.y, a * from.z + b * to.z, a * from.w + b * to.w);
        }

        public static Quaternion operator *(Quaternion a, Quaternion b)
        {
            return new Quaternion(
                a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
                a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
                a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x,
                a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
        }

        // Rotates the vector: v + 2w(q x v) + 2 q x (q x v), with q the vector part.
        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            Vector3 axis = new Vector3(q.x, q.y, q.z);
            Vector3 c = Cross(axis, v);
            return v + c * (2f * q.w) + Cross(axis, c) * 2f;
        }

        static Vector3 Cross(Vector3 a, Vector3 b)
        {
            return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
        }
    }

    public static class Mathf
    {
        public static float Clamp(float value, float min, float max) => Math.Min(Math.Max(value, min), max);
        public static float Clamp01(float value) => Clamp(value, 0f, 1f);
        // Halves round to the even number, so 24.5 gives 24.
        public static int RoundToInt(float f) => (int)Math.Round(f, MidpointRounding.ToEven);
        public static int Abs(int value) => Math.Abs(value);
    }

    public static class Random
    {
        static readonly System.Random generator = new System.Random();

        // max is left out.
        public static int Range(int minInclusive, int maxExclusive) => generator.Next(minInclusive, maxExclusive);
        /// <summary>
        /// Unlike Unity's float Range, which can return maxInclusive, NextDouble stays below 1, so
        /// max itself never comes back.
        /// </summary>
        public static float Range(float minInclusive, float maxInclusive)
        {
            return minInclusive + (float)generator.NextDouble() * (maxInclusive - minInclusive);
        }
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color yellow => new Color(1f, 0.92f, 0.016f, 1f);
        public static Color cyan => new Color(0f, 1f, 1f, 1f);
    }

    // A bit for each layer that it covers.
    public struct LayerMask
    {
        public int value;

        public static implicit operator LayerMask(int intVal) => new LayerMask { value = intVal };
        public static implicit operator int(LayerMask mask) => mask.value;
    }
}
