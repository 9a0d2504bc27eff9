using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace tkd {
    public struct Player {
        public int Score;
        public int Stamina;
        public int StaminaMax;
    }
}
