using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace tkd {
    public class ArenaConfig {
        public Avatar GetAvatarNew(int index) { throw new System.NotImplementedException(); }
    }
}
