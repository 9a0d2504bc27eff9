// Stand-in for the Unity engine (UnityEngine): keeps the values it is given; draws and plays nothing.
namespace UnityEngine {
    public struct Bounds {
        public Vector3 center { get; set; }
        public Vector3 max { get; set; }
        public Vector3 min { get; set; }
    }
}
