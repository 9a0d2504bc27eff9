// Stand-in for the Unity engine (UnityEngine): keeps the values it is given; draws and plays nothing.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {
    public struct Color {
        public Color(float r, float g, float b, float a) { }
        public float b;
        public static Color blue { get; }
        public float g;
        public static Color gray { get; }
        public static Color Lerp(Color a, Color b, float t) { throw new System.NotImplementedException(); }
        public float r;
        public static Color white { get; }
    }
}
