namespace tkd {
    /// <summary>
    /// What the simulation was set up with, for the views.
    /// </summary>
    public class GameConfig {
        public ArenaConfig arenaConfig;
    }
}
