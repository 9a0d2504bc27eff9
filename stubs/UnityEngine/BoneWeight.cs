// Stand-in for the Unity engine (UnityEngine): keeps the values it is given; draws and plays nothing.
namespace UnityEngine {
    public struct BoneWeight {
        public int boneIndex0 { get; set; }
        public int boneIndex1 { get; set; }
        public int boneIndex2 { get; set; }
        public int boneIndex3 { get; set; }
    }
}
