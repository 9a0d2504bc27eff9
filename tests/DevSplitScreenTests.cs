/*
 * Runs the DevSplitScreen scene with held keys as player one's input. It checks that the match
 * reaches GameOver with only player one scoring and no engine exceptions.
 */
using System.Reflection;
using tkd;
using UnityEngine;
using Xunit;

public unsafe class DevSplitScreenTests
{
    /// <summary>Player one steps in and holds the high kick (I); player two stands still.</summary>
    [Fact]
    public void KeysHeldByPlayerOneScoreForPlayerOneUntilTheMatchEnds()
    {
        Engine.Reset();
        Engine.Start("DevSplitScreen");
        Input.SetKey(KeyCode.W, true);
        Engine.Frames(400);
        Input.SetKey(KeyCode.W, false);
        Input.SetKey(KeyCode.I, true);

        var split = (TkdDevSplitScreen)Object.FindObjectOfType(typeof(TkdDevSplitScreen));
        // The runner is held in TkdDevSplitScreen's non-public instance field game and is read by
        // reflection, so renaming that field breaks this line only at run time.
        var runner = (TkdGameRunner)typeof(TkdDevSplitScreen).GetField("game", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(split);
        for (int n = 0; runner.confirmedPhase != SimulationPhase.GameOver && n < 15000; n++)
        {
            Engine.Frame();
        }
        Input.SetKey(KeyCode.I, false);

        Assert.Equal(SimulationPhase.GameOver, runner.confirmedPhase);
        Assert.True(runner.confirmedState.Player(0)->Score > 0);
        Assert.Equal(0, runner.confirmedState.Player(1)->Score);
        Assert.Empty(Engine.exceptions);
    }
}
