using System;
using ProtoBuf;

namespace tkd {
    /// <summary>
    /// A rectangle in a player's own space: x forward from the player, y up from the floor.
    /// </summary>
    [ProtoContract]
    public struct RealRect {
        [ProtoMember(1)]
        public Real x;
        [ProtoMember(2)]
        public Real y;
        [ProtoMember(3)]
        public Real width;
        [ProtoMember(4)]
        public Real height;

        /// <summary>
        /// World x range of the rect for a player at positionX; flip mirrors it for a player facing
        /// left.
        /// </summary>
        public void GetWorldX(Real positionX, bool flip, out Real min, out Real max) {
            if (flip) {
                min = positionX - x - width;
                max = positionX - x;
            } else {
                min = positionX + x;
                max = positionX + x + width;
            }
        }

        /// <summary>
        /// Corners in world space, rotated by rotation degrees about position (the debug drawing
        /// only: the rules use the unrotated rect).
        /// </summary>
        public RectCorners GetCorners(Real2 position, Real rotation, bool flip) {
            Real min, max;
            GetWorldX(position.x, flip, out min, out max);
            Real top = position.y + y + height;
            Real bottom = position.y + y;
            var c = new RectCorners {
                ul = new Real2(min, top),
                ur = new Real2(max, top),
                lr = new Real2(max, bottom),
                ll = new Real2(min, bottom)
            };
            if (rotation != Real.Zero) {
                double a = (flip ? -rotation.ToFloat() : rotation.ToFloat()) * Math.PI / 180.0;
                c.ul = Rotate(c.ul, position, a);
                c.ur = Rotate(c.ur, position, a);
                c.lr = Rotate(c.lr, position, a);
                c.ll = Rotate(c.ll, position, a);
            }
            return c;
        }

        static Real2 Rotate(Real2 p, Real2 pivot, double a) {
            double dx = (p.x - pivot.x).ToFloat(), dy = (p.y - pivot.y).ToFloat();
            return new Real2(pivot.x + Real.FromFloat((float)(dx * Math.Cos(a) - dy * Math.Sin(a))),
                             pivot.y + Real.FromFloat((float)(dx * Math.Sin(a) + dy * Math.Cos(a))));
        }
    }
}
