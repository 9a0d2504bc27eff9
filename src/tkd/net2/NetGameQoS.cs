using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace tkd.net2 {
    public enum NetGameQoS {
        BAD, GOOD, UNSTABLE
    }
}
