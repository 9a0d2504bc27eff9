namespace tkd.State.Arena {
    /// <summary>
    /// The match clock: round, frames into the current phase and the phase's length.
    /// </summary>
    public class ArenaState {
        /// <summary>0 for the first round; the golden point is the round after the last.</summary>
        public int Round;
        public int PhaseFrame;
        public int PhaseLength;
        /// <summary>Length of a round, taken from ArenaSim.ARENA_FRAMES when the world was made.</summary>
        public int RoundFrames;
        public bool IsGoldenPoint;
        /// <summary>A player held Pause this frame; the fight did not advance.</summary>
        public bool IsPaused;
        /// <summary>Someone scored in this round.</summary>
        public bool Scored;
        public int ClinchAttacker;

        public int FramesLeft { get { return PhaseLength > PhaseFrame ? PhaseLength - PhaseFrame : 0; } }
        public int SecondsLeft { get { return (FramesLeft + ArenaSim.FPS - 1) / ArenaSim.FPS; } }

        public ArenaState Clone() { return (ArenaState)MemberwiseClone(); }
    }
}
