// Stand-in for the Unity engine (UnityEngine): keeps the values it is given; draws and plays nothing.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {
    public struct Color32 {
        public Color32(byte r, byte g, byte b, byte a) { }
        public static implicit operator UnityEngine.Color(UnityEngine.Color32 c) { throw new System.NotImplementedException(); }
    }
}
