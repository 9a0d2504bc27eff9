using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace tkd {
    public enum MoveType {
        ST_FC_Cloud
    }
}
