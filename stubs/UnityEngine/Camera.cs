// Stand-in for the Unity engine (UnityEngine): keeps the values it is given; draws and plays nothing.
namespace UnityEngine {
    /// <summary>Draws nothing; screen and world points are the same here.</summary>
    public sealed class Camera : Behaviour {
        public float aspect { get; set; } = 16f / 9f;
        public int cullingMask { get; set; } = -1;
        public float depth { get; set; }
        public DepthTextureMode depthTextureMode { get; set; }
        public RenderTexture targetTexture { get; set; }
        public TransparencySortMode transparencySortMode { get; set; }

        public static Camera main {
            get {
                Camera first = null;
                foreach (GameObject go in Engine.SceneObjects()) {
                    Camera c = go.activeInHierarchy ? go.GetComponent<Camera>() : null;
                    if (c != null && c.enabled) {
                        if (go.tag == "MainCamera") return c;
                        first = first ?? c;
                    }
                }
                return first;
            }
        }

        public Vector3 ScreenToWorldPoint(Vector3 position) {
            return position;
        }
    }
}
