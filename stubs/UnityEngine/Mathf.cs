// Stand-in for the Unity engine (UnityEngine): keeps the values it is given; draws and plays nothing.
using System;

namespace UnityEngine {
    public struct Mathf {
        public const float PI = 3.1415927f;

        public static float Abs(float f) { return Math.Abs(f); }
        public static float Atan2(float y, float x) { return (float)Math.Atan2(y, x); }
        public static int CeilToInt(float f) { return (int)Math.Ceiling(f); }
        public static float Clamp(float value, float min, float max) { return value < min ? min : value > max ? max : value; }
        public static int Clamp(int value, int min, int max) { return value < min ? min : value > max ? max : value; }
        public static float Clamp01(float value) { return Clamp(value, 0, 1); }
        public static float Log(float f, float p) { return (float)Math.Log(f, p); }
        public static float Max(float a, float b) { return a > b ? a : b; }
        public static float Pow(float f, float p) { return (float)Math.Pow(f, p); }
        public static float Repeat(float t, float length) { return Clamp(t - (float)Math.Floor(t / length) * length, 0, length); }
        public static float Sign(float f) { return f >= 0 ? 1 : -1; }

        public static float SmoothStep(float from, float to, float t) {
            t = Clamp01(t);
            t = -2f * t * t * t + 3f * t * t;
            return to * t + from * (1f - t);
        }

        /// <summary>Smooth noise in [0, 1] from a hash of the lattice points around (x, y).</summary>
        public static float PerlinNoise(float x, float y) {
            // This blends hashed values at the lattice points rather than Perlin's gradients as
            // Unity does, so the same point gives other numbers than Unity's.
            int x0 = (int)Math.Floor(x), y0 = (int)Math.Floor(y);
            float fx = x - x0, fy = y - y0;
            float sx = fx * fx * (3 - 2 * fx), sy = fy * fy * (3 - 2 * fy);
            float top = Lerp(Hash(x0, y0), Hash(x0 + 1, y0), sx);
            float bottom = Lerp(Hash(x0, y0 + 1), Hash(x0 + 1, y0 + 1), sx);
            return Lerp(top, bottom, sy);
        }

        static float Lerp(float a, float b, float t) { return a + (b - a) * t; }

        static float Hash(int x, int y) {
            uint h = (uint)(x * 374761393 + y * 668265263);
            h = (h ^ (h >> 13)) * 1274126177;
            return (h & 0xFFFF) / 65535f;
        }
    }
}
