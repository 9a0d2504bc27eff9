/*
 * Drives local two-player matches frame by frame through MatchDriver, feeding each player an
 * Input2 per step from a function of the round frame, and checks phases, events and scores. Round
 * ends and the match end are sent as actions by both players in the same step, and UntilPhase
 * steps through countdowns and score boards. The cases cover blocked and clean head kicks, a draw
 * decided by a golden point, a just-in-time block answered by a technique, the focus attack, the
 * clinch, and a pause that stops the round clock.
 */
using tkd;
using tkd.State.Arena;
using Xunit;

/// <summary>
/// Local matches through tkd_game.Game with scripted buttons (two local players).
/// </summary>
public unsafe class SimulationTests
{
    /// <summary>
    /// Wraps an action byte into an input; both players send the same one together to change round
    /// or end the match.
    /// </summary>
    static Input2 Act(byte action) { return MatchDriver.Act(action); }
    /// <summary>
    /// A default Input2 with no button held.
    /// </summary>
    static readonly Input2 Idle = new Input2();

    [Fact]
    public void AMatchRunsFromLoadingToEndedScoringWhatTheButtonsDo()
    {
        var m = new MatchDriver();
        Assert.Equal(SimulationPhase.Loading, m.Phase);
        m.ToFight();
        Assert.Equal("A", m.W.Name(0));
        Assert.Equal(0, m.W.Arena().Round);
        // before and after are filled inside the round function with player 0's stamina on round
        // frames 40 and 41, around the start of the first kick.
        int roundStart = m.W.Frame, before = 0, after = 0;

        // Round 1: player 0 steps in and kicks high into player 1's block, then again unblocked.
        m.Round(f => {
            if (f == 40) before = m.P(0).Stamina;
            if (f == 41) after = m.P(0).Stamina;
            // Forward for the first 16 frames closes the distance; high kicks go out on 40 and
            // 100, and player 1 blocks only from 40 to 79, so the first kick is blocked and the
            // second lands.
            return new Input2 { ButtonForward = f < 16, ButtonHigh = f == 40 || f == 100 };
        }, f => new Input2 { ButtonBlock = f >= 40 && f < 80 });
        // Round runs exactly RoundFrames steps, so the world frame moves on by that many.
        Assert.Equal(roundStart + MatchDriver.RoundFrames, m.W.Frame);
        Assert.Equal(SimulationPhase.RoundIdle, m.Phase);
        Assert.Equal(2, m.Count(EventType.AttackStarted, 0));
        Assert.Equal(1, m.Count(EventType.HitBlocked, 1));
        Assert.Equal(1, m.Count(EventType.AttackBlocked, 0));
        Assert.Equal(1, m.Count(EventType.HitHead, 1));
        Assert.Contains(m.Events, e => e.ev.EventType == EventType.HitHead && e.ev.PlayerCollider == 1);
        // Only the unblocked kick scores.
        Assert.Equal(ArenaSim.HEAD_POINTS, m.P(0).Score);
        Assert.Equal(0, m.P(1).Score);
        // The stamina drop from frame 40 to 41 equals the high kick's cost, so stamina is charged
        // as the attack starts.
        Assert.Equal(m.W.Avatars[0].FindMove(MoveType.ST_AT_High).staminaCost, before - after);
        // Blocking lowered player 1's maximum stamina below its configured amount.
        Assert.True(m.P(1).StaminaMax < m.W.Avatars[1].staminaConfig.maxAmount);

        // Round 2 goes by without a move; in round 3 player 1 steps in and kicks player 0's body.
        m.Step(Act(tkd.Action.NextRound), Act(tkd.Action.NextRound));
        Assert.Equal(SimulationPhase.Countdown, m.Phase);
        m.UntilPhase(SimulationPhase.Arena);
        // By the next round's fight, player 0's maximum is back at the configured amount.
        Assert.Equal(m.W.Avatars[0].staminaConfig.maxAmount, m.P(0).StaminaMax);
        m.Round(f => Idle, f => Idle);
        m.Step(Act(tkd.Action.NextRound), Act(tkd.Action.NextRound));
        m.UntilPhase(SimulationPhase.Arena);
        m.Round(f => Idle, f => new Input2 { ButtonForward = f < 16, ButtonLow = f == 40 });
        // Rounds count from 0, so the third round reads 2.
        Assert.Equal(2, m.W.Arena().Round);
        Assert.Equal(ArenaSim.BODY_POINTS, m.P(1).Score);
        Assert.Contains(m.Events, e => e.ev.EventType == EventType.HitHead && e.ev.Player == 0 && e.ev.PlayerCollider == 0);

        m.Step(Act(tkd.Action.EndMatch), Act(tkd.Action.EndMatch));
        Assert.Equal(SimulationPhase.Scoreboard, m.Phase);
        m.UntilPhase(SimulationPhase.Ended);
        // Scores carry across rounds: player 0 still holds the round 1 head points at the end.
        Assert.Equal(ArenaSim.HEAD_POINTS, m.P(0).Score);
    }

    [Fact]
    public void ADrawGoesToAGoldenPointThatTheFirstScoreEnds()
    {
        var m = new MatchDriver();
        m.ToFight();
        for (int r = 0; r < 3; r++)
        {
            if (r > 0)
            {
                m.Step(Act(tkd.Action.NextRound), Act(tkd.Action.NextRound));
                m.UntilPhase(SimulationPhase.Arena);
            }
            m.Round(f => Idle, f => Idle);
        }
        m.Step(Act(tkd.Action.EndMatch), Act(tkd.Action.EndMatch));
        // Ending a drawn match starts a new countdown in golden-point mode instead of the score
        // board.
        Assert.Equal(SimulationPhase.Countdown, m.Phase);
        Assert.True(m.W.Arena().IsGoldenPoint);
        m.UntilPhase(SimulationPhase.Arena);

        int start = m.W.Frame;
        m.Round(f => Idle, f => new Input2 { ButtonForward = f < 16, ButtonHigh = f == 40 });
        // The golden-point round stops within 60 frames of starting, as soon as the first score
        // lands, far short of a full round.
        Assert.True(m.W.Frame - start < 60);
        Assert.Equal(ArenaSim.HEAD_POINTS, m.P(1).Score);
        m.Step(Act(tkd.Action.EndMatch), Act(tkd.Action.EndMatch));
        Assert.Equal(SimulationPhase.Scoreboard, m.Phase);
    }

    [Fact]
    public void ABlockRaisedJustInTimeStunsTheAttackerForATechniqueCounter()
    {
        var m = new MatchDriver();
        m.ToFight();
        // The high kick strikes on its 12th frame (round frame 52); the block goes up at 50.
        m.Round(f => new Input2 { ButtonForward = f < 16, ButtonHigh = f == 40 },
                f => new Input2 { ButtonBlock = f >= 50 && f < 58, ButtonLow = f == 60 });
        Assert.Equal(1, m.Count(EventType.HitBlockedWithTechnique, 1));
        Assert.Equal(1, m.Count(EventType.AttackTeched, 0));
        Assert.Equal(1, m.Count(EventType.AttackStartedTech, 1));
        Assert.Equal(0, m.P(0).Score);
        Assert.Equal(ArenaSim.BODY_POINTS, m.P(1).Score);
    }

    [Fact]
    public void TheFocusAttackChargesWhilePowerIsHeldAndBreaksABlockWithoutScoring()
    {
        var m = new MatchDriver();
        m.ToFight();
        int start = m.W.Frame;
        // Power held for the first 30 frames charges a focus attack into player 1's block from 30
        // to 49; the second charge from frame 100 meets no block and scores.
        m.Round(f => new Input2 { ButtonPower = f < 30 || (f >= 100 && f < 130) },
                f => new Input2 { ButtonBlock = f >= 30 && f < 50 });
        // The first focus attack starts exactly FOCUS_CHARGE_FRAMES after the round began.
        Assert.Equal(start + ArenaSim.FOCUS_CHARGE_FRAMES, m.First(EventType.FocusAttackStarted, 0));
        Assert.Equal(2, m.Count(EventType.FocusAttackStarted, 0));
        Assert.Equal(1, m.Count(EventType.HitBlockedByBackhoof, 1));
        Assert.Equal(1, m.Count(EventType.FocusAttacksLanded, 0));
        Assert.Equal(ArenaSim.HEAD_POINTS, m.P(0).Score);
    }

    [Fact]
    public void SteppingIntoTheOpponentClinchesWithoutScoringUntilBothArePushedApart()
    {
        var m = new MatchDriver();
        m.ToFight();
        // Both walk forward for 60 frames and meet; kicks thrown inside the clinch become swings,
        // and neither scores.
        m.Round(f => new Input2 { ButtonForward = f < 60, ButtonHigh = f >= 60 && f < 70 },
                f => new Input2 { ButtonForward = f < 60, ButtonLow = f == 65 });
        // Only one player starts the clinch as attacker, so the two counts add up to one.
        Assert.Equal(1, m.Count(EventType.ClinchStartedAttacker, 0) + m.Count(EventType.ClinchStartedAttacker, 1));
        Assert.Equal(1, m.Count(EventType.ClinchSwing, 0));
        Assert.Equal(1, m.Count(EventType.ClinchSwing, 1));
        Assert.Equal(1, m.Count(EventType.ClinchPushAway, 0) + m.Count(EventType.ClinchPushAway, 1));
        Assert.Equal(0, m.P(0).Score + m.P(1).Score);
        // After the push-away the players stand at least CLINCH_DISTANCE apart.
        Assert.True(m.P(1).Position.x - m.P(0).Position.x >= ArenaSim.CLINCH_DISTANCE);
    }

    [Fact]
    public void AHeldPauseStopsTheRoundClock()
    {
        var m = new MatchDriver();
        m.ToFight();
        // Ten idle steps let the clock run before the pause.
        for (int i = 0; i < 10; i++) m.Step(Idle, Idle);
        int left = m.W.Arena().FramesLeft;
        // Pause is sent on each of 100 steps while player 1 holds forward; neither the frames left
        // nor player 1's position may change.
        for (int i = 0; i < 100; i++) m.Step(Act(tkd.Action.Pause), new Input2 { ButtonForward = true });
        Assert.True(m.W.Arena().IsPaused);
        Assert.Equal(left, m.W.Arena().FramesLeft);
        Assert.Equal(ArenaSim.START_X, m.P(1).Position.x);
        // One step without Pause resumes the round, and the clock drops by exactly one frame.
        m.Step(Idle, Idle);
        Assert.Equal(left - 1, m.W.Arena().FramesLeft);
    }
}
