// Stand-in for the Unity engine (UnityEngine): keeps the values it is given; draws and plays nothing.
using System.Collections.Generic;

namespace UnityEngine {
    /// <summary>Keys and touches are set by the host between frames.</summary>
    public sealed class Input {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        static HashSet<KeyCode> heldLastFrame = new HashSet<KeyCode>();
        static HashSet<KeyCode> heldThisFrame = new HashSet<KeyCode>();
        static readonly List<Touch> touches = new List<Touch>();

        public static void SetKey(KeyCode key, bool down) {
            if (down) held.Add(key); else held.Remove(key);
        }

        public static void SetTouches(params Vector2[] positions) {
            touches.Clear();
            foreach (Vector2 p in positions) {
                touches.Add(new Touch { position = p });
            }
        }

        internal static void BeginFrame() {
            heldLastFrame = heldThisFrame;
            heldThisFrame = new HashSet<KeyCode>(held);
        }

        internal static void Reset() {
            held.Clear();
            heldLastFrame.Clear();
            heldThisFrame.Clear();
            touches.Clear();
        }

        public static bool GetKey(KeyCode key) {
            return heldThisFrame.Contains(key);
        }

        public static bool GetKeyDown(KeyCode key) {
            return heldThisFrame.Contains(key) && !heldLastFrame.Contains(key);
        }

        public static bool GetKeyUp(KeyCode key) {
            return !heldThisFrame.Contains(key) && heldLastFrame.Contains(key);
        }

        public static float GetAxis(string axisName) {
            // Every axis reads 0 in this stub, unlike Unity, which returns the axis's current
            // value from its input settings.
            return 0;
        }

        public static string[] GetJoystickNames() {
            // Always empty here; Unity lists the joysticks that are connected.
            return new string[0];
        }

        public static int touchCount { get { return touches.Count; } }

        public static Touch GetTouch(int index) {
            return touches[index];
        }
    }

    public struct Touch {
        public Vector2 position { get; set; }
    }
}
