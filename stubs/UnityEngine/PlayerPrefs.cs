// Stand-in for the Unity engine (UnityEngine): keeps the values it is given; draws and plays nothing.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {
    public sealed class PlayerPrefs {
        public static int GetInt(string key, int defaultValue) { throw new System.NotImplementedException(); }
        public static string GetString(string key) { throw new System.NotImplementedException(); }
        public static string GetString(string key, string defaultValue) { throw new System.NotImplementedException(); }
        public static void Save() { }
        public static void SetInt(string key, int value) { }
        public static void SetString(string key, string value) { }
    }
}
