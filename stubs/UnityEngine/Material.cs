// Stand-in for the Unity engine (UnityEngine): keeps the values it is given; draws and plays nothing.
namespace UnityEngine {
    public class Material : UnityEngine.Object {
        public Material(Shader shader) { this.shader = shader; }
        public Material() { }
        public Texture mainTexture { get; set; }
        public void SetColor(string propertyName, Color color) { }
        public void SetFloat(string propertyName, float value) { }
        public bool SetPass(int pass) { return true; }
        public void SetVector(string propertyName, Vector4 vector) { }
        public Shader shader { get; set; }
    }
}
