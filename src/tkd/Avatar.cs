using ProtoBuf;

namespace tkd {
    /// <summary>
    /// A fighter's data: its moves (by name), stamina and colliders. userToken holds the view
    /// object (TkdAvatarNew) of the game that loaded it.
    /// </summary>
    [ProtoContract]
    public class Avatar {
        [ProtoMember(1)]
        public string name;
        [ProtoMember(2)]
        public StaminaConfig staminaConfig;
        [ProtoMember(3)]
        public string[] moveNames;
        /// <summary>The body, then the hurtboxes: body first, head second.</summary>
        [ProtoMember(4)]
        public RectCollider[] colliders;

        public Move[] moves;
        public object userToken;

        /// <summary>
        /// Loads the moves and their animations.
        /// </summary>
        public void Load(Repository repository) {
            moves = new Move[moveNames.Length];
            for (int i = 0; i < moves.Length; i++) {
                var m = repository.LoadMove(moveNames[i]);
                if (m.anims == null) {
                    var anims = new Anim[m.animNames.Length];
                    for (int a = 0; a < anims.Length; a++) {
                        anims[a] = repository.LoadAnim(m.animNames[a]);
                    }
                    m.anims = anims;
                }
                moves[i] = m;
            }
        }

        public Move FindMove(MoveType type) {
            for (int i = 0; i < moves.Length; i++) {
                if (moves[i].type == type) {
                    return moves[i];
                }
            }
            throw new System.ArgumentException("Avatar " + name + " has no move " + type);
        }
    }
}
