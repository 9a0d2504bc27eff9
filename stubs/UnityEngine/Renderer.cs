// Stand-in for the Unity engine (UnityEngine): keeps the values it is given; draws and plays nothing.
namespace UnityEngine {
    public class Renderer : Component {
        public bool castShadows { get; set; }
        public bool receiveShadows { get; set; }
        public Material[] materials = new Material[0];
        public Material material { get { return materials.Length > 0 ? materials[0] : null; } set { materials = new[] { value }; } }
        public Material sharedMaterial { get { return material; } set { material = value; } }

        /// <summary>A point at the object's position: nothing is drawn, so nothing has a size.</summary>
        public Bounds bounds {
            get { return new Bounds { center = transform.position, min = transform.position, max = transform.position }; }
        }
    }
}
