// Stand-in for the Unity engine (UnityEngine): keeps the values it is given; draws and plays nothing.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {
    public sealed class Input {
        public static float GetAxis(string axisName) { throw new System.NotImplementedException(); }
        public static string[] GetJoystickNames() { throw new System.NotImplementedException(); }
        public static bool GetKey(KeyCode key) { throw new System.NotImplementedException(); }
        public static bool GetKeyDown(KeyCode key) { throw new System.NotImplementedException(); }
        public static bool GetKeyUp(KeyCode key) { throw new System.NotImplementedException(); }
        public static Touch GetTouch(int index) { throw new System.NotImplementedException(); }
        public static int touchCount { get; }
    }
}
