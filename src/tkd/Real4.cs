/*
 * Serialized by protobuf-net as fields 1 to 4 in x, y, z, w order; the implicit conversion to a
 * Unity Quaternion converts each component to float and copies it straight across, without
 * normalizing.
 */
using ProtoBuf;

namespace tkd {
    /// <summary>
    /// A fixed-point quaternion (bone rotations).
    /// </summary>
    [ProtoContract]
    public struct Real4 {
        [ProtoMember(1)]
        public Real x;
        [ProtoMember(2)]
        public Real y;
        [ProtoMember(3)]
        public Real z;
        [ProtoMember(4)]
        public Real w;

        public static implicit operator UnityEngine.Quaternion(tkd.Real4 v) {
            return new UnityEngine.Quaternion { x = v.x.ToFloat(), y = v.y.ToFloat(), z = v.z.ToFloat(), w = v.w.ToFloat() };
        }
    }
}
