// Stand-in for the Unity engine (UnityEngine): keeps the values it is given; draws and plays nothing.
namespace UnityEngine {
    public sealed class Shader : UnityEngine.Object {
        public static Shader Find(string name) { return new Shader { name = name }; }
    }
}
