/*
 * A two-component vector of Real values, serialized by protobuf-net as fields 1 and 2; addition
 * works per component, and the explicit cast to a Unity Vector3 converts each part to float and
 * sets z to 0.
 */
using ProtoBuf;

namespace tkd {
    [ProtoContract]
    public struct Real2 {
        [ProtoMember(1)]
        public Real x;
        [ProtoMember(2)]
        public Real y;

        public Real2(Real x, Real y) { this.x = x; this.y = y; }

        public static Real2 operator +(Real2 a, Real2 b) { return new Real2(a.x + b.x, a.y + b.y); }

        public static explicit operator UnityEngine.Vector3(tkd.Real2 v) {
            return new UnityEngine.Vector3(v.x.ToFloat(), v.y.ToFloat(), 0);
        }
    }
}
