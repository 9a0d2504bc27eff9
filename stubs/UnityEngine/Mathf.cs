// Stand-in for the Unity engine (UnityEngine): keeps the values it is given; draws and plays nothing.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {
    public struct Mathf {
        public static float Abs(float f) { throw new System.NotImplementedException(); }
        public static float Atan2(float y, float x) { throw new System.NotImplementedException(); }
        public static int CeilToInt(float f) { throw new System.NotImplementedException(); }
        public static float Clamp(float value, float min, float max) { throw new System.NotImplementedException(); }
        public static int Clamp(int value, int min, int max) { throw new System.NotImplementedException(); }
        public static float Clamp01(float value) { throw new System.NotImplementedException(); }
        public static float Log(float f, float p) { throw new System.NotImplementedException(); }
        public static float Max(float a, float b) { throw new System.NotImplementedException(); }
        public static float PerlinNoise(float x, float y) { throw new System.NotImplementedException(); }
        public const float PI = 3.1415927f;
        public static float Pow(float f, float p) { throw new System.NotImplementedException(); }
        public static float Repeat(float t, float length) { throw new System.NotImplementedException(); }
        public static float Sign(float f) { throw new System.NotImplementedException(); }
        public static float SmoothStep(float from, float to, float t) { throw new System.NotImplementedException(); }
    }
}
