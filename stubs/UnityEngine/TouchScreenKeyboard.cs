// Stand-in for the Unity engine (UnityEngine): keeps the values it is given; draws and plays nothing.
namespace UnityEngine {
    /// <summary>The on-screen keyboard: the host types into the open one, then ends it with done or cancel.</summary>
    public sealed class TouchScreenKeyboard {
        public static TouchScreenKeyboard current { get; private set; }
        public static bool hideInput { get; set; }

        public string text { get; set; }
        bool shown;

        /// <summary>Hiding the keyboard ends its input, as the engine's does.</summary>
        public bool active { get { return shown; } set { shown = value; done |= !value; } }
        public bool done { get; private set; }
        public bool wasCanceled { get; private set; }

        public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType keyboardType, bool autocorrection, bool multiline, bool secure, bool alert, string textPlaceholder) {
            current = new TouchScreenKeyboard { text = text, active = true };
            return current;
        }

        /// <summary>The host's Enter (or, canceled, its Back): the keyboard closes.</summary>
        public void Close(bool canceled) {
            wasCanceled = canceled;
            active = false;
        }
    }

    public enum TouchScreenKeyboardType {
        ASCIICapable
    }
}
