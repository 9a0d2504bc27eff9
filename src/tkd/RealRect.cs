using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace tkd {
    public struct RealRect {
        public RectCorners GetCorners(Real2 position, Real rotation, bool flip) { throw new System.NotImplementedException(); }
    }
}
