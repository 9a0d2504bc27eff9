// Stand-in for the Unity engine (UnityEngine): keeps the values it is given; draws and plays nothing.
namespace UnityEngine {
    /// <summary>Each frame lasts 1/60 s, so a run is the same every time.</summary>
    public sealed class Time {
        const float FrameTime = 1f / 60f;
        static int frames;

        public static float deltaTime { get { return FrameTime; } }
        public static int frameCount { get { return frames; } }
        public static float time { get { return frames * FrameTime; } }
        public static float realtimeSinceStartup { get { return frames * FrameTime; } }

        internal static void Advance() {
            frames++;
        }

        internal static void Reset() {
            frames = 0;
        }
    }
}
