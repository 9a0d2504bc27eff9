using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace tkd {
    public class AnimFrame {
        public AnimBone[] bones;
    }
}
