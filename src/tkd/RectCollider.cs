using ProtoBuf;
using UnityEngine;

namespace tkd {
    /// <summary>
    /// Body (keeps the fighters apart), hitbox (a move's striking part) or hurtbox (where a fighter
    /// can be hit: the avatar's first hurtbox is the body, the second the head).
    /// </summary>
    [ProtoContract]
    public struct RectCollider {
        [ProtoMember(1)]
        public ColliderType type;
        [ProtoMember(2)]
        public RealRect rect;
        [ProtoMember(3)]
        public Real rotation;

        /// <summary>Debug colour by kind.</summary>
        public Color color {
            get {
                switch (type) {
                    case ColliderType.Hitbox: return new Color(1, 0, 0, 1);
                    case ColliderType.Hurtbox: return new Color(0, 1, 0, 1);
                    default: return new Color(0, 0, 1, 1);
                }
            }
        }
    }
}
