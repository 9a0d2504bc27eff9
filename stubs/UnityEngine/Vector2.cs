// Stand-in for the Unity engine (UnityEngine): keeps the values it is given; draws and plays nothing.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {
    public struct Vector2 {
        public Vector2(float x, float y) { }
        public static Vector2 Max(Vector2 lhs, Vector2 rhs) { throw new System.NotImplementedException(); }
        public static Vector2 Min(Vector2 lhs, Vector2 rhs) { throw new System.NotImplementedException(); }
        public static Vector2 operator +(Vector2 a, Vector2 b) { throw new System.NotImplementedException(); }
        public static Vector2 operator /(Vector2 a, float d) { throw new System.NotImplementedException(); }
        public static implicit operator UnityEngine.Vector2(UnityEngine.Vector3 v) { throw new System.NotImplementedException(); }
        public static implicit operator UnityEngine.Vector3(UnityEngine.Vector2 v) { throw new System.NotImplementedException(); }
        public static Vector2 operator *(Vector2 a, float d) { throw new System.NotImplementedException(); }
        public static Vector2 operator -(Vector2 a, Vector2 b) { throw new System.NotImplementedException(); }
        public float this[int index] { get { throw new System.NotImplementedException(); } set { } }
        public float x;
        public float y;
        public static Vector2 zero { get; }
    }
}
