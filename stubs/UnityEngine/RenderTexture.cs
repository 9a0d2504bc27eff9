// Stand-in for the Unity engine (UnityEngine): keeps the values it is given; draws and plays nothing.
namespace UnityEngine {
    public sealed class RenderTexture : UnityEngine.Texture {
        public RenderTexture(int width, int height, int depth, RenderTextureFormat format) { }
    }
}
