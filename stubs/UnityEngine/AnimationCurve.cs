// Stand-in for the Unity engine (UnityEngine): keeps the values it is given; draws and plays nothing.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {
    public class AnimationCurve {
        public float Evaluate(float time) { throw new System.NotImplementedException(); }
        public int length { get { throw new System.NotImplementedException(); } }
        public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd) { throw new System.NotImplementedException(); }
    }
}
