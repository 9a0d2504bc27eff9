using System;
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
[Collection("ArenaFrames")]
public unsafe class LanTests
{
    static readonly TkdPlayerOptions Lobby = new TkdPlayerOptions();

    static TkdGameRunner Start(string name, string bundleVersion = "1.2.0")
    {
        tkd.Version.BundleVersion = new System.Version(bundleVersion);
        var runner = new TkdGameRunner();
        runner.Setup(new tkd_game.GameConfig { mode = tkd_game.GameConfig.Mode.Lan, deviceName = Name(name) });
        return runner;
    }

    // Another test run on this machine may announce too: sessions are told apart by name.
    static readonly string run = Guid.NewGuid().ToString("N").Substring(0, 8);
    static string Name(string player) { return run + "::" + player; }

    static void Until(Func<bool> done, int frames, Action each)
    {
        for (int n = 0; !done(); n++, Engine.Frame())
        {
            Assert.True(n < frames, "not within " + frames + " frames");
            each();
        }
    }

    static UdpSession Find(TkdGameRunner runner, string player)
    {
        return Array.Find(runner.foundSessions, s => s.ServerName == Name(player));
    }

    static void Connect(TkdGameRunner a, TkdGameRunner b)
    {
        Until(() => Find(b, "Ann") != null, 60, () => { a.Update(Lobby); b.Update(Lobby); });
        b.JoinSession(Find(b, "Ann"));
        Assert.Equal(NetGameStatus.CONNECTING, b.networkStatus);
        Until(() => a.confirmedPhase == SimulationPhase.Connected && b.confirmedPhase == SimulationPhase.Connected, 60, () => {
            if (a.confirmedPhase == SimulationPhase.Connecting) a.Update(Lobby);
            if (b.confirmedPhase == SimulationPhase.Connecting) b.Update(Lobby);
        });
    }

    [Fact]
    public void BJoinsAsSessionTheHostPicksTheDojangAndBothGamesPlayTheSameMatch()
    {
        Engine.Reset();
        ArenaSim.ARENA_FRAMES = 300;
        var a = Start("Ann");
        var b = Start("Bo");
        Connect(a, b);
        Assert.True(a.isHost);
        Assert.False(b.isHost);
        Assert.Equal(1, b.localPlayerIndex);
        // A host is no longer announced.
        Until(() => Find(b, "Ann") == null, 150, () => { a.Update(); b.Update(); });

        // Arena select: only the host chooses; the client confirms without a choice.
        var optionsA = new TkdPlayerOptions { Name = "Ann", Avatar = 1, Powers = new byte[] { 0, 1, 2 }, Arena = 0xff };
        var optionsB = new TkdPlayerOptions { Name = "Bo", Avatar = 2, Powers = new byte[] { 0, 1, 2 }, Arena = 0xff, ArenaSet = true };
        Until(() => b.PlayerName(0) == "Ann" && a.PlayerName(1) == "Bo", 60, () => { a.Update(optionsA); b.Update(optionsB); });
        Assert.Equal(NetGameStatus.Running, b.networkStatus);
        for (int n = 0; n < 30; n++, Engine.Frame()) { a.Update(optionsA); b.Update(optionsB); }
        Assert.Equal(SimulationPhase.Options, b.confirmedPhase);
        optionsA.Arena = (byte)Arena.Dojang;
        optionsA.ArenaSet = true;
        Until(() => a.confirmedPhase == SimulationPhase.READYTOPLAY && b.confirmedPhase == SimulationPhase.READYTOPLAY, 60, () => { a.Update(optionsA); b.Update(optionsB); });
        Assert.Equal((byte)Arena.Dojang, b.confirmedState.ArenaIndex);
        Assert.Equal(2, b.confirmedState.Player(1)->Avatar);

        var step = new Input2 { Action = (byte)TkdActions.PreGameStep };
        Until(() => a.confirmedPhase == SimulationPhase.Improvise && b.confirmedPhase == SimulationPhase.Improvise, 60, () => { a.Update(step); b.Update(step); });

        // Scripted fight: A steps in and kicks high each second, B kicks low now and then; from
        // each round's idle both end the match (a draw goes on to the golden point).
        int frame = 0;
        Func<TkdGameRunner, Input2> script = r => {
            var input = new Input2();
            if (r.predictedPhase == SimulationPhase.RoundIdle) input.Action = tkd.Action.EndMatch;
            else if (r == a) { input.ButtonForward = frame % 60 < 16; input.ButtonHigh = frame % 60 == 30; }
            else input.ButtonLow = frame % 90 == 45;
            return input;
        };
        Until(() => a.confirmedPhase == SimulationPhase.Scoreboard && b.confirmedPhase == SimulationPhase.Scoreboard, 4000, () => {
            frame++;
            a.Update(script(a));
            b.Update(script(b));
            Assert.InRange(a.localPredictedFrames, 0, 8);
        });
        Assert.True(a.confirmedState.Player(0)->Score > 0);
        for (int i = 0; i < 2; i++)
        {
            Assert.Equal(a.confirmedState.Player(i)->Score, b.confirmedState.Player(i)->Score);
            Assert.Equal(a.confirmedState.Player(i)->Position.x.ToFloat(), b.confirmedState.Player(i)->Position.x.ToFloat());
        }
        // The same frame entered the score board on both.
        Assert.Equal(a.confirmedState.Frame - a.confirmedState.Arena().PhaseFrame, b.confirmedState.Frame - b.confirmedState.Arena().PhaseFrame);
        Assert.Equal(NetGameQoS.GOOD, b.networkQoS);
        Assert.Empty(Engine.exceptions);
        a.Dispose();
        b.Dispose();
    }

    [Fact]
    public void ASessionThatGoesQuietLeavesTheListAndAPeerThatStopsIsLost()
    {
        Engine.Reset();
        var a = Start("Ann");
        var b = Start("Bo");
        Until(() => Find(b, "Ann") != null, 60, () => { a.Update(Lobby); b.Update(Lobby); });
        Until(() => Find(b, "Ann") == null, 180, () => b.Update(Lobby));

        Connect(a, b);
        var none = new Input2();
        Until(() => a.networkStatus == NetGameStatus.Running && b.networkStatus == NetGameStatus.Running, 10, () => { a.Update(none); b.Update(none); });
        // A stops: B waits, then gives it up.
        bool wasBad = false;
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
        Assert.True(older.CalculateVersionRelationToLocal() < 0);

        // Joined all the same (as a debug build may): the host refuses.
        b.JoinSession(older);
        Until(() => b.networkStatus != NetGameStatus.CONNECTING, 60, () => { a.Update(Lobby); b.Update(Lobby); });
        Assert.Equal(NetGameStatus.FAILED_VERSION_MISSMATCH, b.networkStatus);
        Assert.Equal(SimulationPhase.Connecting, a.confirmedPhase);
        a.Dispose();
        b.Dispose();
    }
}
