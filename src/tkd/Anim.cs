using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace tkd {
    public class Anim {
        public AnimFrame[] frames;
        public string name;
    }
}
