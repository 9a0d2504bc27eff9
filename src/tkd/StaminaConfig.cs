using System;
using ProtoBuf;

namespace tkd {
    /// <summary>
    /// Stamina of one avatar, in points; moves cost their Move.staminaCost.
    /// </summary>
    [Serializable]
    [ProtoContract]
    public class StaminaConfig {
        [ProtoMember(1)]
        public int maxAmount;
        /// <summary>Points regained every regenInterval frames...</summary>
        [ProtoMember(2)]
        public int regenAmount;
        [ProtoMember(3)]
        public int regenInterval;
        /// <summary>...once regenDelay frames have passed since stamina was last spent.</summary>
        [ProtoMember(4)]
        public int regenDelay;
        /// <summary>Below this the player is low on stamina.</summary>
        [ProtoMember(5)]
        public int lowAmount;
        /// <summary>Cost of blocking a hit; with less, the block breaks.</summary>
        [ProtoMember(6)]
        public int blockCost;
        /// <summary>A hit taken lowers the player's maximum for the rest of the round.</summary>
        [ProtoMember(7)]
        public int maxLossOnHit;
    }
}
