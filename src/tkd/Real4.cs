using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace tkd {
    public struct Real4 {
        public static implicit operator UnityEngine.Quaternion(tkd.Real4 v) { throw new System.NotImplementedException(); }
        public Real w;
        public Real x;
        public Real y;
        public Real z;
    }
}
