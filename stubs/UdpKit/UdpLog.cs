// Stand-in for the UdpKit networking library.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace UdpKit {
    public static class UdpLog {
        public const uint ERROR = 0;
        public static void Error(string message) { }
        public static void SetWriter(UdpLog.Writer writer) { }
        public const uint WARN = 16;
        public delegate void Writer(uint level, string message);
    }
}
