using System;
using System.Collections.Generic;
using tkd;
using tkd.State.Arena;

/// <summary>
/// Plays a local match frame by frame, keeping every event with the frame it happened in.
/// </summary>
unsafe class MatchDriver
{
    public const int RoundFrames = 600;
    public readonly tkd_game.Game Game;
    public readonly List<(int frame, Event ev)> Events = new List<(int, Event)>();

    public MatchDriver(string ai = null)
    {
        UnityEngine.Engine.Reset();
        ArenaSim.ARENA_FRAMES = RoundFrames;
        Game = new tkd_game.Game(new tkd_game.GameConfig { repository = new TkdUnityRepository(), aiConfigFile = ai });
        Game.StateConfirmedCallback = w => { foreach (var e in w.Events) Events.Add((w.Frame, e)); };
    }

    public World W { get { return Game.ConfirmedState; } }
    public Player P(int i) { return *W.Player(i); }
    public SimulationPhase Phase { get { return W.Phase; } }

    public static Input2 Act(byte action) { return new Input2 { Action = action }; }

    public void Step(Input2 p0, Input2 p1) { Game.Update(1f / 60, p0, p1); }

    /// <summary>The local player's input; player 1 is the computer.</summary>
    public void Step(Input2 local) { Game.Update(1f / 60, local); }

    /// <summary>Loading, both players' options and the pre-game: the first round's countdown.</summary>
    public void ToFight()
    {
        Step(Act(tkd.Action.LoadingDone), Act(tkd.Action.LoadingDone));
        foreach (var i in new[] {
            new Input2 { Action = tkd.Action.InputName, Name = "A" },
            new Input2 { Action = tkd.Action.InputAvatar, Avatar = 1 },
            new Input2 { Action = tkd.Action.InputPowers, Power0 = 0, Power1 = 1, Power2 = 2 },
            new Input2 { Action = tkd.Action.InputArena, Arena = (byte)global::Arena.Dojang } })
            Step(i, i);
        Step(Act(tkd.Action.OptionsDone), Act(tkd.Action.OptionsDone));
        Step(Act((byte)TkdActions.PreGameStep), Act((byte)TkdActions.PreGameStep));
        UntilPhase(SimulationPhase.Arena);
    }

    public void UntilPhase(SimulationPhase phase)
    {
        for (int n = 0; Phase != phase; n++)
        {
            if (n > 100000) throw new Exception("never reached " + phase);
            Step(new Input2(), new Input2());
        }
    }

    /// <summary>Fights the round out with the scripted inputs (by frame of the round).</summary>
    public void Round(Func<int, Input2> p0, Func<int, Input2> p1)
    {
        for (int f = 0; Phase == SimulationPhase.Arena; f++) Step(p0(f), p1(f));
    }

    /// <summary>Fights the round out against the computer.</summary>
    public void Round(Func<int, Input2> local)
    {
        for (int f = 0; Phase == SimulationPhase.Arena; f++) Step(local(f));
    }

    public int Count(EventType type, int player)
    {
        int n = 0;
        foreach (var e in Events) if (e.ev.EventType == type && e.ev.Player == player) n++;
        return n;
    }

    public int First(EventType type, int player)
    {
        foreach (var e in Events) if (e.ev.EventType == type && e.ev.Player == player) return e.frame;
        return int.MaxValue;
    }
}
