using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace tkd {
    public struct RectCorners {
        public Real2 ll;
        public Real2 lr;
        public Real2 ul;
        public Real2 ur;
    }
}
