/*
 * Four Real2 corner points of a rectangle, held as plain data without protobuf attributes.
 */
namespace tkd {
    public struct RectCorners {
        public Real2 ul;
        public Real2 ur;
        public Real2 lr;
        public Real2 ll;
    }
}
