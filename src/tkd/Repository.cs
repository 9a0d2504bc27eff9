namespace tkd {
    /// <summary>
    /// Where the simulation's data comes from (TkdUnityRepository in the game).
    /// </summary>
    public abstract class Repository {
        public abstract Anim LoadAnim(string name);
        public abstract Avatar LoadAvatarNew(string name, bool isAiPlayer = false);
        public abstract Move LoadMove(string name);
        public abstract string LoadText(string path);
    }
}
