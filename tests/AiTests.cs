/*
 * Plays three-round matches against the passive, easy and extreme behaviour files, with the same
 * scripted player each time. It then checks that the computer's score, attacks, focus attacks and
 * blocks rank as those names suggest. All counted events belong to player 1.
 */
using System;
using tkd;
using tkd.State.Arena;
using Xunit;

/// <summary>
/// The computer opponent (player 1) read from the behaviour files, against the same scripted player.
/// </summary>
public class AiTests
{
    /// <summary>Steps in, kicks high and keeps a guard up, every 90 frames.</summary>
    static Input2 Pressing(int f) { return new Input2 { ButtonForward = f % 90 < 10, ButtonHigh = f % 90 == 50, ButtonBlock = f % 90 > 60 }; }

    /// <summary>
    /// Counts player 1's attack starts, both plain and with a technique; Blocks below counts its
    /// blocked hits the same way.
    /// </summary>
    static int Attacks(MatchDriver m) { return m.Count(EventType.AttackStarted, 1) + m.Count(EventType.AttackStartedTech, 1); }
    static int Blocks(MatchDriver m) { return m.Count(EventType.HitBlocked, 1) + m.Count(EventType.HitBlockedWithTechnique, 1); }

    static MatchDriver Play(string behaviour, Func<int, Input2> player, int rounds)
    {
        var m = new MatchDriver(behaviour);
        m.ToFight();
        for (int r = 0; r < rounds; r++)
        {
            // The first round starts from ToFight, but each later round needs a NextRound action
            // and a wait for the Arena phase before Round can drive inputs.
            if (r > 0)
            {
                m.Step(MatchDriver.Act(tkd.Action.NextRound));
                m.UntilPhase(SimulationPhase.Arena);
            }
            m.Round(player);
        }
        return m;
    }

    [Fact]
    public unsafe void TheSameMatchEndsAsTheOpponentsNamesSay()
    {
        var passive = Play("passive", Pressing, 3);
        var easy = Play("easy", Pressing, 3);
        var extreme = Play("extreme", Pressing, 3);
        foreach (var m in new[] { passive, easy, extreme })
        {
            m.Step(MatchDriver.Act(tkd.Action.EndMatch));
            Assert.Equal(SimulationPhase.Scoreboard, m.Phase);
        }
        // The passive opponent must do nothing at all, so the sum of its score, attacks, focus
        // attacks and blocks is zero.
        Assert.Equal(0, passive.P(1).Score + Attacks(passive) + passive.Count(EventType.FocusAttackStarted, 1) + Blocks(passive));
        Assert.True(easy.P(0).Score > easy.P(1).Score);
        // Player 0 must win by a wider margin against passive than against easy.
        Assert.True(passive.P(0).Score - passive.P(1).Score > easy.P(0).Score - easy.P(1).Score);
        Assert.True(extreme.P(1).Score > extreme.P(0).Score);
        Assert.True(Attacks(extreme) > 3 * Attacks(easy));
        Assert.True(extreme.First(EventType.AttackStarted, 1) < easy.First(EventType.AttackStarted, 1));
        Assert.True(extreme.Count(EventType.FocusAttackStarted, 1) > easy.Count(EventType.FocusAttackStarted, 1));
        Assert.True(Blocks(extreme) > Blocks(easy));
        Assert.True(extreme.Count(EventType.HitBlockedWithTechnique, 1) > 0);
    }
}
