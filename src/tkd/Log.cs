using System;

namespace tkd {
    public static class Log {
        public static Action<string> logCallback;
    }
}
