using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace tkd {
    public class Avatar {
        public Move FindMove(MoveType type) { throw new System.NotImplementedException(); }
        public StaminaConfig staminaConfig;
        public object userToken;
    }
}
