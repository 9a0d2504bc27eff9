using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace tkd {
    public struct Real {
        public float ToFloat() { throw new System.NotImplementedException(); }
    }
}
