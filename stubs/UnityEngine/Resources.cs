// Stand-in for the Unity engine (UnityEngine): keeps the values it is given; draws and plays nothing.
using System;

namespace UnityEngine {
    /// <summary>Reads Assets/Resources; an asset loads once and the same object comes back each time.</summary>
    public sealed class Resources {
        public static Object Load(string path) {
            return AssetLoader.Load(path, null);
        }

        public static Object Load(string path, Type systemTypeInstance) {
            return AssetLoader.Load(path, systemTypeInstance);
        }

        public static Object[] LoadAll(string path, Type systemTypeInstance) {
            return AssetLoader.LoadAll(path, systemTypeInstance);
        }

        internal static void ClearCache() {
            AssetLoader.ClearCache();
        }
    }
}
