namespace tkd.State.Arena {
    /// <summary>
    /// Something that happened in a frame. Player is the one it happened to (the attacker for
    /// Attack*, Focus* and Clinch*, the defender for Hit*); PlayerCollider is the defender's
    /// hurtbox that was hit (0 body, 1 head).
    /// </summary>
    public struct Event {
        public EventType EventType;
        public int Player;
        public int PlayerCollider;
    }
}
