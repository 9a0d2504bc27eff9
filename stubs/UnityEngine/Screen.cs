// Stand-in for the Unity engine (UnityEngine): keeps the values it is given; draws and plays nothing.
namespace UnityEngine {
    public sealed class Screen {
        public static int height { get { return 720; } }
        public static int width { get { return 1280; } }
    }
}
