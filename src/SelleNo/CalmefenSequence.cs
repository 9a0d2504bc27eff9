using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace SelleNo {
    public class CalmefenSequence : UnityEngine.MonoBehaviour {
        public AnimationCurve curve;
        public float length { get; set; }
        public void OnAction(float fromTime, float toTime) { }
        public void OnInitialize() { }
        public void Sample(float fromTime, float toTime) { }
    }
}
