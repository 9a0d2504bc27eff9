using ProtoBuf;

namespace tkd {
    /// <summary>
    /// Bone i poses the avatar's bone i (TkdAnimUtils.FlattenHierarchy order).
    /// </summary>
    [ProtoContract]
    public class AnimFrame {
        [ProtoMember(1)]
        public AnimBone[] bones;
    }
}
