using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace tkd {
    public struct RectCollider {
        public Color color;
        public RealRect rect;
        public Real rotation;
        public ColliderType type;
    }
}
