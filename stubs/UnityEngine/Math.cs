// Stand-in for the Unity engine's value types (Vector2/3, Quaternion, Rect, Color, Color32,
// UIVertex) and its Mathf and Random, as far as the game's scripts use them.
using System;
using System.Globalization;

namespace UnityEngine
{
    public struct Vector2
    {
        /// <summary>
        /// Unlike Unity, where x and y are public fields, they are internal here, so the game's
        /// scripts can build a Vector2 but cannot read or change its parts.
        /// </summary>
        internal float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public Vector3(float x, float y) : this(x, y, 0f) { }
        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 one => new Vector3(1, 1, 1);
        public static Vector3 up => new Vector3(0, 1, 0);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1})", x, y, z);
    }

    /// <summary>Kept as its Euler angles: the game only builds rotations from them.</summary>
    public struct Quaternion
    {
        internal Vector3 euler;
        internal Quaternion(Vector3 euler) { this.euler = euler; }
        public static Quaternion Euler(float x, float y, float z) => new Quaternion(new Vector3(x, y, z));
    }

    public struct Rect
    {
        internal float x, y, width, height;
        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
    }

    public struct Color
    {
        /// <summary>
        /// The channels are internal here, while Unity's Color exposes r, g, b and a as public
        /// fields; the game can only use the named colors or the constructor.
        /// </summary>
        internal float r, g, b, a;
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color white => new Color(1, 1, 1, 1);
        public static Color black => new Color(0, 0, 0, 1);
        public static Color red => new Color(1, 0, 0, 1);
        public static Color green => new Color(0, 1, 0, 1);
        public static Color yellow => new Color(1, 0.92156863f, 0.015686275f, 1);
        public static Color gray => new Color(0.5f, 0.5f, 0.5f, 1);
        public static Color grey => gray;
    }

    public struct Color32
    {
        internal byte r, g, b, a;
        public static Color32 Lerp(Color32 a, Color32 b, float t)
        {
            t = Mathf.Clamp(t, 0, 1);
            byte L(byte x, byte y) => (byte)(x + (y - x) * t);
            return new Color32 { r = L(a.r, b.r), g = L(a.g, b.g), b = L(a.b, b.b), a = L(a.a, b.a) };
        }
        public static implicit operator Color32(Color c)
        {
            byte B(float v) => (byte)Math.Round(Mathf.Clamp(v, 0, 1) * 255f);
            return new Color32 { r = B(c.r), g = B(c.g), b = B(c.b), a = B(c.a) };
        }
    }

    public struct UIVertex
    {
        public Vector3 position;
        public Color32 color;
    }

    public static class Mathf
    {
        public static float Clamp(float value, float min, float max) => value < min ? min : value > max ? max : value;
        public static float Log10(float f) => (float)Math.Log10(f);
        public static float Max(float a, float b) => a > b ? a : b;
        public static int Max(int a, int b) => a > b ? a : b;
        public static float Min(float a, float b) => a < b ? a : b;
        public static int Min(int a, int b) => a < b ? a : b;
        public static float Sqrt(float f) => (float)Math.Sqrt(f);
    }

    /// <summary>UnityEngine.Random's contract; the RANDOM_SEED setting makes a run repeatable.</summary>
    public static class Random
    {
        static System.Random rng = Seeded();

        static System.Random Seeded()
        {
            var seed = Environment.GetEnvironmentVariable("RANDOM_SEED");
            return int.TryParse(seed, out var s) ? new System.Random(s) : new System.Random();
        }

        /// <summary>Both ends included, in either order.</summary>
        public static float Range(float minInclusive, float maxInclusive)
        {
            return minInclusive + (maxInclusive - minInclusive) * value;
        }

        /// <summary>The max is excluded; with the ends swapped the range runs (max, min].</summary>
        public static int Range(int minInclusive, int maxExclusive)
        {
            if (minInclusive == maxExclusive) return minInclusive;
            if (minInclusive < maxExclusive) return minInclusive + rng.Next(maxExclusive - minInclusive);
            return maxExclusive + 1 + rng.Next(minInclusive - maxExclusive);
        }

        public static float value => (float)(rng.Next(0, 0x1000001) / (double)0x1000000);
    }
}
