/*
 * Passes each message to logCallback; with no callback set, Write does nothing.
 */
using System;

namespace tkd {
    public static class Log {
        public static Action<string> logCallback;

        public static void Write(string message) {
            if (logCallback != null) {
                logCallback(message);
            }
        }
    }
}
