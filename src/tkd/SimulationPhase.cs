namespace tkd {
    /// <summary>
    /// A match: Loading, Options, PreGame, Improvise, then per round Countdown, Arena and
    /// RoundIdle, then Scoreboard and Ended. Connecting and Connected come first in a LAN game. The
    /// other names are the same phases under the names the local test scene and the LAN states
    /// use.
    /// </summary>
    public enum SimulationPhase {
        Loading,
        Options,
        PreGame,
        Improvise,
        Countdown,
        Arena,
        RoundIdle,
        Scoreboard,
        Ended,
        Connecting,
        Connected,

        Lobby = Loading,
        SelectCharacters = Options,
        LoadingToBattle = PreGame,
        READYTOPLAY = PreGame,
        InGame = Arena,
        GameOver = Scoreboard
    }
}
