namespace tkd {
    /// <summary>
    /// Action codes of Input2.Action (TkdActions has the same codes). The step codes are letters.
    /// </summary>
    public static class Action {
        /// <summary>Held to keep the fight paused.</summary>
        public const byte Pause = 1;
        public const byte InputName = 2;
        public const byte InputAvatar = 3;
        public const byte InputPowers = 4;
        public const byte InputArena = 5;
        public const byte LoadingDone = (byte)'d';
        public const byte OptionsDone = (byte)'e';
        public const byte PreGameStep = (byte)'f';
        /// <summary>From the idle between rounds: the next round starts.</summary>
        public const byte NextRound = PreGameStep;
        /// <summary>From the idle after the last round: the score board, or the golden point on a draw.</summary>
        public const byte EndMatch = (byte)'h';
        /// <summary>From the score board: both players want another match.</summary>
        public const byte Replay = (byte)'r';
        /// <summary>From the score board: the winner's dance, Dance + 0 to Dance + 2.</summary>
        public const byte Dance = (byte)'j';
    }
}
