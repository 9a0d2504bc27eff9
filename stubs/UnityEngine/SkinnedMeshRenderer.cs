// Stand-in for the Unity engine (UnityEngine): keeps the values it is given; draws and plays nothing.
namespace UnityEngine {
    public class SkinnedMeshRenderer : UnityEngine.Renderer {
        public Transform[] bones;
        public Transform rootBone;
        public Mesh sharedMesh;
    }
}
