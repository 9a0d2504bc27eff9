// Stand-in for the Unity engine (UnityEngine): keeps the values it is given; draws and plays nothing.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {
    public sealed class Time {
        public static float deltaTime { get; }
        public static int frameCount { get; }
        public static float realtimeSinceStartup { get; }
        public static float time { get; }
    }
}
