namespace tkd.State {
    /// <summary>
    /// Which of a player's options have arrived in the Options phase.
    /// </summary>
    public struct Options {
        public bool NameSelected;
        public bool AvatarSelected;
        public bool PowersSelected;
        public bool ArenaSelected;

        public bool AllSelected { get { return NameSelected && AvatarSelected && PowersSelected && ArenaSelected; } }
    }
}
