// Stand-in for the Unity engine (UnityEngine): keeps the values it is given; draws and plays nothing.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {
    public sealed class Physics2D {
        public static Collider2D OverlapPoint(Vector2 point, int layerMask) { throw new System.NotImplementedException(); }
    }
}
