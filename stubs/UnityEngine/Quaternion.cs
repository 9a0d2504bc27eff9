// Stand-in for the Unity engine (UnityEngine): keeps the values it is given; draws and plays nothing.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {
    public struct Quaternion {
        public static Quaternion Euler(Vector3 euler) { throw new System.NotImplementedException(); }
        public static Quaternion Euler(float x, float y, float z) { throw new System.NotImplementedException(); }
        public Vector3 eulerAngles { get; set; }
        public static Quaternion identity { get; }
        public static Vector3 operator *(Quaternion rotation, Vector3 point) { throw new System.NotImplementedException(); }
        public static Quaternion Slerp(Quaternion a, Quaternion b, float t) { throw new System.NotImplementedException(); }
        public float w;
        public float x;
        public float y;
        public float z;
    }
}
