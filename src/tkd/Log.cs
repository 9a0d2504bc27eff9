using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace tkd {
    public static class Log {
        public static Action<string> logCallback;
    }
}
