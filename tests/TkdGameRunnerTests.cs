/*
 * Plays a short match through TkdGameRunner against the passive computer opponent, feeding it one
 * input per engine frame. The runner is stepped through setup and pre-game, kicks in the arena,
 * and sends round and match actions at RoundIdle. The test checks the names, the meshes following
 * confirmed positions, hit effects, freeze frames and the final score.
 */
using System.Linq;
using tkd;
using tkd.State.Arena;
using UnityEngine;
using Xunit;

/// <summary>
/// A match against the computer through TkdGameRunner on the engine stand-in, as the match states
/// drive it.
/// </summary>
public unsafe class TkdGameRunnerTests
{
    [Fact]
    public void ARunnerPlaysAMatchAgainstThePassiveOpponentFromSetupToEnded()
    {
        Engine.Reset();
        // ARENA_FRAMES is static, so the 300-frame rounds set here hold for every later match in
        // the process.
        ArenaSim.ARENA_FRAMES = 300;
        var runner = new TkdGameRunner();
        runner.Setup(new tkd_game.GameConfig { aiConfigFile = "passive" });
        var me = new TkdPlayerOptions { Name = "Kim ", Avatar = 1, Powers = new byte[] { 0, 1, 2 }, Arena = (byte)Arena.Dojang, ArenaSet = true };
        var ai = new TkdPlayerOptions { Name = "Mei", Avatar = 2, Powers = new byte[] { 0, 1, 2 }, Arena = (byte)Arena.Dojang, ArenaSet = true };

        // Update takes both players' options until the confirmed phase reaches PreGame, within 20
        // frames.
        for (int n = 0; runner.confirmedPhase != SimulationPhase.PreGame; n++, Engine.Frame())
        {
            Assert.True(n < 20);
            runner.Update(me, ai);
        }
        // The trailing space of the given name is trimmed.
        Assert.Equal("Kim", runner.PlayerName(0));
        var meshes = new[] { 0, 1 }.Select(i => (TkdAvatarNew)runner.gameConfig.arenaConfig.GetAvatarNew(i).userToken).ToArray();
        Assert.StartsWith("AIMeshOpponent", meshes[1].name);
        // The opponent's mesh starts hidden; the test activates both meshes itself once pre-game
        // is done.
        Assert.False(meshes[1].gameObject.activeSelf);

        var step = new Input2 { Action = (byte)TkdActions.PreGameStep };
        // Both players send PreGameStep until the phase reaches Improvise.
        while (runner.confirmedPhase != SimulationPhase.Improvise) { runner.Update(step, step); Engine.Frame(); }
        meshes[0].gameObject.SetActive(true);
        meshes[1].gameObject.SetActive(true);

        int hits = 0, seen = 0, frozen = 0;
        bool hitFx = false;
        for (int n = 0, round = 0; runner.confirmedPhase != SimulationPhase.Ended; n++, Engine.Frame())
        {
            Assert.True(n < 3000);
            var input = new Input2();
            // Input follows the predicted phase, while hits and frames are read from the confirmed
            // state.
            switch (runner.predictedPhase)
            {
                case SimulationPhase.Arena:
                    // Step in, then a high kick each second.
                    input.ButtonForward = n % 60 < 16 && runner.confirmedState.Player(1)->Position.x - runner.confirmedState.Player(0)->Position.x > ArenaSim.START_X;
                    input.ButtonHigh = n % 60 == 30;
                    // A hit holds the world still for a moment (the runner's freeze time).
                    if (seen != runner.confirmedState.Frame) hits += runner.confirmedState.Events.Count(e => e.EventType == EventType.HitHead);
                    else frozen++;
                    hitFx |= Engine.Roots().Any(o => o.name.StartsWith("Hit_Head"));
                    seen = runner.confirmedState.Frame;
                    break;
                case SimulationPhase.RoundIdle:
                    // The first two RoundIdle visits send NextRound and the third sends EndMatch.
                    input.Action = ++round >= 3 ? tkd.Action.EndMatch : tkd.Action.NextRound;
                    break;
            }
            runner.Update(input);
            // Player 0's mesh must match its confirmed simulation position on every frame.
            Assert.Equal(runner.confirmedState.Player(0)->Position.x.ToFloat(), meshes[0].transform.position.x);
        }
        Assert.True(hits > 0);
        Assert.True(hitFx);
        // Each head hit freezes the world for 8 to 10 engine frames.
        Assert.InRange(frozen, hits * 8, hits * 10);
        Assert.Equal(hits * ArenaSim.HEAD_POINTS, runner.confirmedState.Player(0)->Score);
        Assert.Equal(0, runner.confirmedState.Player(1)->Score);
        Assert.Empty(Engine.exceptions);
    }
}
