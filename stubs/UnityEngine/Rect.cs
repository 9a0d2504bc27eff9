// Stand-in for the Unity engine (UnityEngine): keeps the values it is given; draws and plays nothing.
namespace UnityEngine {
    public struct Rect {
        public Vector2 center { get; set; }
        public float height { get; set; }
        public float width { get; set; }
    }
}
