/*
 * Runs LAN games in one process over loopback. Start makes a TkdGameRunner with its own device
 * name and bundle version. Until pumps the runners frame by frame and fails the test once the
 * frame budget runs out. One test boots the full game UI as the joiner and drives a separate host
 * runner. The others check that a quiet session leaves the list, that a stopped peer times out and
 * that a joiner of another version is refused.
 */
using System;
using System.Linq;
using tkd;
using tkd.net2;
using UdpKit;
using UnityEngine;
using Xunit;
using Action = System.Action;

/// <summary>
/// Two LAN games in one process, talking over loopback, driven as the lobby and the match states
/// drive their runners.
/// </summary>
public unsafe class LanTests
{
    /// <summary>
    /// Default options passed to Update while runners search for or connect to a session.
    /// </summary>
    static readonly TkdPlayerOptions Lobby = new TkdPlayerOptions();

    static TkdGameRunner Start(string name, string bundleVersion = "1.2.0")
    {
        // BundleVersion is static and is set just before Setup, so each call leaves it at its own
        // bundleVersion for whatever runs next.
        tkd.Version.BundleVersion = new System.Version(bundleVersion);
        var runner = new TkdGameRunner();
        runner.Setup(new tkd_game.GameConfig { mode = tkd_game.GameConfig.Mode.Lan, deviceName = Name(name) });
        return runner;
    }

    // Another test run on this machine may announce too: sessions are told apart by name.
    static readonly string run = Guid.NewGuid().ToString("N").Substring(0, 8);
    /// <summary>
    /// For example, a run prefix of ab12cd34 turns Name("Ann") into ab12cd34::Ann, and Find and the
    /// lobby lists compare against this full string.
    /// </summary>
    static string Name(string player) { return run + "::" + player; }

    static void Until(Func<bool> done, int frames, Action each)
    {
        // done is checked before each pass; each runs, then Engine.Frame advances, so a condition
        // that is already true runs no frame. With frames at 60, each runs at most 60 times before
        // the assert fails on the 61st check.
        for (int n = 0; !done(); n++, Engine.Frame())
        {
            Assert.True(n < frames, "not within " + frames + " frames");
            each();
        }
    }

    static UdpSession Find(TkdGameRunner runner, string player)
    {
        // Gives null while the runner has not yet seen the named session, because Array.Find
        // returns the default on a miss.
        return Array.Find(runner.foundSessions, s => s.ServerName == Name(player));
    }

    static void Connect(TkdGameRunner a, TkdGameRunner b)
    {
        // Expects a to announce itself as Ann, and b must list that session before it can join it.
        Until(() => Find(b, "Ann") != null, 60, () => { a.Update(Lobby); b.Update(Lobby); });
        b.JoinSession(Find(b, "Ann"));
        Assert.Equal(NetGameStatus.CONNECTING, b.networkStatus);
        // Each runner is updated only while it is still Connecting, so the first to reach
        // Connected is left alone until the other catches up.
        Until(() => a.confirmedPhase == SimulationPhase.Connected && b.confirmedPhase == SimulationPhase.Connected, 60, () => {
            if (a.confirmedPhase == SimulationPhase.Connecting) a.Update(Lobby);
            if (b.confirmedPhase == SimulationPhase.Connecting) b.Update(Lobby);
        });
    }

    /// <summary>
    /// Kim's game goes from home to the lobby. A join of a game that is gone by then fails with its
    /// message; then the lobby lists Ann's game, Kim joins, Ann picks the Dojang and both play the
    /// same match.
    /// </summary>
    [Fact]
    public void FromHomeTheLobbyListsTheHostAndTheJoinerFightsInTheArenaTheHostPicks()
    {
        var game = Game.Boot(@"{""name"":""Kim"",""hasPlayerFirstBoot"":true,""hasSeenLobbyGuide"":true}");
        Game.Home(game);
        var gone = Start("Cy", "1.0.2");
        TkdGameRunner host = null;
        var options = new TkdPlayerOptions { Name = "Ann", Avatar = 1, Powers = new byte[] { 0, 1, 2 }, Arena = 0xff };
        int frame = 0;
        // The host gets options while it connects and up to the Options phase, and inputs after
        // that, adding PreGameStep at PreGame. Its inputs step forward for 16 of every 60 frames
        // and kick high on frame 30 of each 60.
        Action each = () => {
            SimulationPhase phase = host.confirmedPhase;
            if (phase == SimulationPhase.Connecting || phase == SimulationPhase.Connected || phase <= SimulationPhase.Options) host.Update(options);
            else host.Update(new Input2 { Action = phase == SimulationPhase.PreGame ? (byte)TkdActions.PreGameStep : (byte)0,
                ButtonForward = ++frame % 60 < 16, ButtonHigh = frame % 60 == 30 });
        };

        Game.Click("ViewHome/ButtonMulti");
        OpponentButton listed = null;
        // Sets listed as a side effect, so once Until returns, the button for that player is at
        // hand.
        Func<string, bool> lists = player => (listed = Engine.Roots().SelectMany(r => r.GetComponentsInChildren<OpponentButton>(false))
            .FirstOrDefault(b => b.session != null && b.session.ServerName == Name(player))) != null;
        Until(() => lists("Cy"), 120, () => gone.Update(Lobby));
        // Cy's game is disposed after it is listed, so the click that follows joins a session that
        // is gone.
        gone.Dispose();
        Game.Click(listed.name);
        Until(() => game.session.viewManager.GetView<ViewDisconnected>().state == View.State.SHOWING, 400, () => { });
        Assert.Equal(new[] { "OK", "Could not connect to your opponent." },
            game.session.viewManager.GetView<ViewDisconnected>().GetComponentsInChildren<tk2dTextMesh>(false).Select(t => t.text));
        Game.Click("ViewDisconnected/ButtonOK");

        host = Start("Ann", "1.0.2");
        Until(() => lists("Ann"), 120, each);
        Assert.Equal("Ann", listed.textName.text);
        Game.Click(listed.name);
        Until(() => game.currentState is StateSelectLanArena, 120, each);
        Until(() => Game.Find("ViewSelectTournamentLan/TextVs").GetComponent<tk2dTextMesh>().text == "Ann vs Kim", 60, each);

        // each reads these same options, so the arena pick reaches the host on its next Update.
        options.Arena = (byte)Arena.Dojang;
        options.ArenaSet = true;
        Until(() => game.currentState is StateGame, 600, each);
        Assert.Equal(Arena.Dojang, game.session.loadedArena.arena);
        TkdGameRunner joined = game.session.stateGame.GameRunner;
        Until(() => host.confirmedState.Player(0)->Score > 0, 600, each);
        // The joiner may lag behind the host, and waiting until its frame has caught up makes the
        // HUD score comparable with the host's.
        Until(() => joined.confirmedState.Frame >= host.confirmedState.Frame, 30, () => { });
        // The HUD shows the score as two digits, so a score of 3 reads 03.
        Assert.Equal(host.confirmedState.Player(0)->Score.ToString("D2"), Game.Find("ViewHud/Player0/Score").GetComponent<tk2dTextMesh>().text);
        Assert.Equal(NetGameQoS.GOOD, joined.networkQoS);
        Assert.Empty(Engine.exceptions);
        host.Dispose();
        joined.Dispose();
    }

    [Fact]
    public void ASessionThatGoesQuietLeavesTheListAndAPeerThatStopsIsLost()
    {
        Engine.Reset();
        var a = Start("Ann");
        var b = Start("Bo");
        Until(() => Find(b, "Ann") != null, 60, () => { a.Update(Lobby); b.Update(Lobby); });
        // Only b is updated now, so a's session must drop out of b's list within 180 frames.
        Until(() => Find(b, "Ann") == null, 180, () => b.Update(Lobby));

        Connect(a, b);
        var none = new Input2();
        Until(() => a.networkStatus == NetGameStatus.Running && b.networkStatus == NetGameStatus.Running, 10, () => { a.Update(none); b.Update(none); });
        // A stops: B waits, then gives it up.
        bool wasBad = false;
        // wasBad records whether b reported a BAD link at any point while it waited for the
        // timeout.
        Until(() => b.networkStatus == NetGameStatus.DISCONNECTED_TIMEOUT, 400, () => {
            b.Update(none);
            wasBad |= b.networkQoS == NetGameQoS.BAD;
        });
        Assert.True(wasBad);
        a.Dispose();
        b.Dispose();
    }

    [Fact]
    public void AJoinerOfAnotherVersionIsRefused()
    {
        Engine.Reset();
        var a = Start("Ann", "1.2.0");
        var b = Start("Bo", "1.3.0");
        Until(() => Find(b, "Ann") != null, 60, () => { a.Update(Lobby); b.Update(Lobby); });
        UdpSession older = Find(b, "Ann");
        Assert.False(older.MatchesLocalVersion());
        // Ann's session is on 1.2.0 and Bo is on 1.3.0, so the relation comes out negative.
        Assert.True(older.CalculateVersionRelationToLocal() < 0);

        // Joined all the same (as a debug build may): the host refuses.
        b.JoinSession(older);
        Until(() => b.networkStatus != NetGameStatus.CONNECTING, 60, () => { a.Update(Lobby); b.Update(Lobby); });
        Assert.Equal(NetGameStatus.FAILED_VERSION_MISSMATCH, b.networkStatus);
        // After the refusal, the host's phase is still Connecting.
        Assert.Equal(SimulationPhase.Connecting, a.confirmedPhase);
        a.Dispose();
        b.Dispose();
    }
}
