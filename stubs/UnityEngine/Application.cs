// Stand-in for the Unity engine (UnityEngine): keeps the values it is given; draws and plays nothing.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {
    public sealed class Application {
        public static NetworkReachability internetReachability { get; }
        public static bool isPlaying { get; }
        public static void LoadLevel(string name) { }
        public static AsyncOperation LoadLevelAdditiveAsync(string levelName) { throw new System.NotImplementedException(); }
        public static AsyncOperation LoadLevelAsync(string levelName) { throw new System.NotImplementedException(); }
        public static void OpenURL(string url) { }
        public static void Quit() { }
        public static SystemLanguage systemLanguage { get; }
        public static int targetFrameRate { get; set; }
    }
}
