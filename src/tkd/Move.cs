using ProtoBuf;

namespace tkd {
    /// <summary>
    /// Timing, cost, motion and hitboxes of one move; anims are loaded by name (Avatar.Load).
    /// </summary>
    [ProtoContract]
    public class Move {
        [ProtoMember(1)]
        public string name;
        [ProtoMember(2)]
        public MoveType type;
        [ProtoMember(3)]
        public string[] animNames;
        /// <summary>Length in frames.</summary>
        [ProtoMember(4)]
        public int frames;
        [ProtoMember(5)]
        public int staminaCost;
        /// <summary>The hitboxes strike on frames activeStart to activeEnd - 1.</summary>
        [ProtoMember(6)]
        public int activeStart;
        [ProtoMember(7)]
        public int activeEnd;
        /// <summary>Distance moved each frame toward the opponent (negative: away).</summary>
        [ProtoMember(8)]
        public Real speed;
        [ProtoMember(9)]
        public RectCollider[] colliders;

        public Anim[] anims;

        public bool IsAttack { get { return colliders != null && colliders.Length > 0; } }
    }
}
