namespace tkd.net2 {
    /// <summary>
    /// A LAN game's network: CONNECTED while its socket is up with no trouble (in the lobby, and
    /// when the peer has just connected), CONNECTING while it joins, Running once the match's
    /// inputs flow. It ends DISCONNECTED (the peer left), DISCONNECTED_TIMEOUT (the peer went
    /// quiet), FAILED (a join went unanswered) or FAILED_VERSION_MISSMATCH (the host refused the
    /// version); StartFailed when no socket could be opened. STARTING, ConnectionFailed and
    /// HandshakeFailedSeeOtherIP are the views' names for states this netcode does not pass through.
    /// </summary>
    public enum NetGameStatus {
        CONNECTED, CONNECTING, ConnectionFailed, DISCONNECTED, DISCONNECTED_TIMEOUT, FAILED, FAILED_VERSION_MISSMATCH, HandshakeFailedSeeOtherIP, Running, STARTING, StartFailed
    }
}
