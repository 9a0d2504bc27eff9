// Stand-in for the Unity engine (UnityEngine): keeps the values it is given; draws and plays nothing.
namespace UnityEngine {
    public sealed class GeometryUtility {
        public static Plane[] CalculateFrustumPlanes(Camera camera) { return new Plane[6]; }
    }
}
