// Stand-in for the Unity engine (UnityEngine): keeps the values it is given; draws and plays nothing.
namespace UnityEngine {
    public struct LayerMask {
        public static int NameToLayer(string layerName) { return 0; }
    }
}
