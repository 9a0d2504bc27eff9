/*
 * Serialises one bone's pose with protobuf-net: position as field 1, rotation as field 2.
 */
using ProtoBuf;

namespace tkd {
    [ProtoContract]
    public class AnimBone {
        [ProtoMember(1)]
        public Real3 position;
        [ProtoMember(2)]
        public Real4 rotation;
    }
}
