// Stand-in for the Unity engine (UnityEngine): keeps the values it is given; draws and plays nothing.
using System;

namespace UnityEngine {
    public sealed class Debug {
        /// <summary>This is a release build; nothing changes that.</summary>
        public static bool isDebugBuild { get { return false; } }

        public static void Log(object message) {
            Console.WriteLine(message);
        }

        public static void Log(object message, Object context) {
            Console.WriteLine(message);
        }

        public static void LogError(object message) {
            Console.Error.WriteLine("Error: " + message);
        }

        public static void LogError(object message, Object context) {
            LogError(message);
        }

        public static void LogWarning(object message) {
            Console.Error.WriteLine("Warning: " + message);
        }
    }
}
