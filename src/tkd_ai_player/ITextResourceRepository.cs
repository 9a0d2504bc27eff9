namespace tkd_ai_player {
    /// <summary>
    /// Reads a behaviour file by its resource path.
    /// </summary>
    public interface ITextResourceRepository {
        string LoadText(string path);
    }
}
