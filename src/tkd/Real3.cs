using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace tkd {
    public struct Real3 {
        public static explicit operator tkd.Real2(tkd.Real3 v) { throw new System.NotImplementedException(); }
        public static implicit operator UnityEngine.Vector3(tkd.Real3 v) { throw new System.NotImplementedException(); }
        public Real x;
        public Real y;
        public Real z;
    }
}
