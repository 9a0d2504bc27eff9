namespace tkd {
    /// <summary>
    /// The versions a LAN session announces: the game's assembly and its bundle (set by the lobby).
    /// </summary>
    public static class Version {
        public static System.Version AssemblyVersion { get { return typeof(Version).Assembly.GetName().Version; } }
        public static System.Version BundleVersion { get; set; }
    }
}
