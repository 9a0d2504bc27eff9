// Stand-in for the Unity engine (UnityEngine): keeps the values it is given; draws and plays nothing.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {
    public sealed class Random {
        public static float Range(float min, float max) { throw new System.NotImplementedException(); }
        public static int Range(int min, int max) { throw new System.NotImplementedException(); }
        public static float value { get; }
    }
}
