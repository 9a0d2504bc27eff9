// Stand-in for the Unity engine (UnityEngine): keeps the values it is given; draws and plays nothing.
namespace UnityEngine {
    public sealed class Graphics {
        public static void DrawMeshNow(Mesh mesh, Matrix4x4 matrix) { }
    }
}
