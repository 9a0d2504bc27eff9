namespace tkd {
    /// <summary>
    /// A fighter's state in the world (unmanaged: World.Player hands out pointers to it).
    /// </summary>
    public struct Player {
        public int Score;
        public int Stamina;
        public int StaminaMax;
        /// <summary>x along the mat; y and z stay 0.</summary>
        public Real3 Position;
        /// <summary>1 facing right (+x), -1 facing left.</summary>
        public int Facing;
        public MoveType Move;
        public int MoveFrame;
        /// <summary>The current attack has already struck.</summary>
        public bool MoveHit;
        public int FocusCharge;
        /// <summary>Frames since stamina was last spent.</summary>
        public int RestFrames;
        public bool ClinchSwung;
        public byte Avatar;
        public byte Power0;
        public byte Power1;
        public byte Power2;

        public bool Flip { get { return Facing < 0; } }
    }
}
