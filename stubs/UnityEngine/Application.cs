// Stand-in for the Unity engine (UnityEngine): keeps the values it is given; draws and plays nothing.
using System;

namespace UnityEngine {
    public sealed class Application {
        /// <summary>This machine reaches its local network (LAN discovery stays on loopback here).</summary>
        public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }
        public static bool isPlaying { get { return true; } }
        public static SystemLanguage systemLanguage { get { return SystemLanguage.English; } }
        public static int targetFrameRate { get; set; }

        /// <summary>Loads at the end of the frame, as the engine does.</summary>
        public static void LoadLevel(string name) {
            Engine.QueueLoad(name, false);
        }

        public static AsyncOperation LoadLevelAsync(string levelName) {
            return Engine.QueueLoad(levelName, false);
        }

        public static AsyncOperation LoadLevelAdditiveAsync(string levelName) {
            return Engine.QueueLoad(levelName, true);
        }

        public static void OpenURL(string url) {
            Console.WriteLine("OpenURL: " + url);
        }

        public static void Quit() {
            Engine.quitRequested = true;
        }
    }

    public class AsyncOperation {
        internal bool additive;
        internal bool done;

        public bool isDone { get { return done; } }
    }
}
