namespace tkd.net2 {
    /// <summary>
    /// How the connection to the peer fares: UNSTABLE when it is slow or briefly quiet, BAD when it
    /// has been quiet for a second (the game waits for it).
    /// </summary>
    public enum NetGameQoS {
        BAD, GOOD, UNSTABLE
    }
}
