// Stand-in for the Unity engine (UnityEngine): keeps the values it is given; draws and plays nothing.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {
    public struct Vector4 {
        public static implicit operator UnityEngine.Vector4(UnityEngine.Vector3 v) { throw new System.NotImplementedException(); }
    }
}
