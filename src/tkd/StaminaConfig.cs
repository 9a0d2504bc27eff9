using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace tkd {
    public class StaminaConfig {
        public int maxAmount;
    }
}
