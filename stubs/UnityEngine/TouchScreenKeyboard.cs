// Stand-in for the Unity engine (UnityEngine): keeps the values it is given; draws and plays nothing.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {
    public sealed class TouchScreenKeyboard {
        public bool active { get; set; }
        public bool done { get; }
        public static bool hideInput { get; set; }
        public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType keyboardType, bool autocorrection, bool multiline, bool secure, bool alert, string textPlaceholder) { throw new System.NotImplementedException(); }
        public string text { get; set; }
        public bool wasCanceled { get; }
    }
}
