/*
 * A three-component vector of Real values, serialized by protobuf-net as fields 1 to 3; the
 * explicit cast to Real2 drops z, and the implicit conversion to a Unity Vector3 converts each
 * part to float.
 */
using ProtoBuf;

namespace tkd {
    [ProtoContract]
    public struct Real3 {
        [ProtoMember(1)]
        public Real x;
        [ProtoMember(2)]
        public Real y;
        [ProtoMember(3)]
        public Real z;

        public static explicit operator tkd.Real2(tkd.Real3 v) { return new Real2(v.x, v.y); }

        public static implicit operator UnityEngine.Vector3(tkd.Real3 v) {
            return new UnityEngine.Vector3(v.x.ToFloat(), v.y.ToFloat(), v.z.ToFloat());
        }
    }
}
