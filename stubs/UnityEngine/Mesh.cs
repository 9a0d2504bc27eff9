// Stand-in for the Unity engine (UnityEngine): keeps the values it is given; draws and plays nothing.
namespace UnityEngine {
    public sealed class Mesh : UnityEngine.Object {
        public BoneWeight[] boneWeights { get; set; }
        public void RecalculateNormals() { }
        public int[] triangles { get; set; }
        public Vector2[] uv2 { get; set; }
        public int vertexCount { get { return vertices == null ? 0 : vertices.Length; } }
        public Vector3[] vertices { get; set; }
    }
}
