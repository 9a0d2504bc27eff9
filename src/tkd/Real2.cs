using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace tkd {
    public struct Real2 {
        public static explicit operator UnityEngine.Vector3(tkd.Real2 v) { throw new System.NotImplementedException(); }
    }
}
