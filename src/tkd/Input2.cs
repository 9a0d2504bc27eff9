namespace tkd {
    /// <summary>
    /// One player's input for one frame: the six buttons, an action code (tkd.Action) and the
    /// option values that go with the Input* actions.
    /// </summary>
    public struct Input2 {
        public byte Action;
        public bool ButtonForward;
        public bool ButtonBackward;
        public bool ButtonBlock;
        public bool ButtonLow;
        public bool ButtonHigh;
        public bool ButtonPower;
        public string Name;
        public byte Avatar;
        public byte Power0;
        public byte Power1;
        public byte Power2;
        public byte Arena;
    }
}
