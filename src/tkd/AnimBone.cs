using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace tkd {
    public class AnimBone {
        public Real3 position;
        public Real4 rotation;
    }
}
