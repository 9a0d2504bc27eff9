using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace tkd {
    public static class Arena {
        public const global::Arena Dojang = global::Arena.Dojang;
    }
}
