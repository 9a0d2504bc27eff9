using ProtoBuf;

namespace tkd {
    /// <summary>
    /// One pose per frame (60 frames a second).
    /// </summary>
    [ProtoContract]
    public class Anim {
        [ProtoMember(1)]
        public string name;
        [ProtoMember(2)]
        public AnimFrame[] frames;
    }
}
