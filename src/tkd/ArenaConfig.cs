namespace tkd {
    /// <summary>
    /// The two fighters of the match (the world's avatars, loaded after the options).
    /// </summary>
    public class ArenaConfig {
        readonly World world;

        public ArenaConfig(World world) {
            this.world = world;
        }

        public Avatar GetAvatarNew(int index) {
            return world.Avatars[index];
        }
    }
}
