/*
 * Plays a whole solo match through the menus as a paying player. Held HUD buttons fight until
 * player 0 scores, and the test then checks the HUD score and clock. It also checks that pausing
 * freezes the clock, and that a replay and the score board's OK lead back to opponent selection.
 * The unlock is recorded before the boot and reset in finally, so other tests see an unpaid
 * player.
 */
using UnityEngine;
using Xunit;

public unsafe class MatchTests
{
    /// <summary>
    /// A paying player's training-hall match: held HUD buttons fight, the HUD shows score and
    /// time, pause and resume, a replay, and the score board's OK returns to the opponents.
    /// </summary>
    [Fact]
    public void ATrainingHallMatchIsFoughtWithHeldButtonsPausedAndEndsOnTheScoreBoard()
    {
        // Recorded before Game.Boot so the run starts paying; an unpaid player is offered the game
        // at this opponent instead, as StoreTests shows.
        Unibiller.RecordPurchaseForTest(Store.UnlockId);
        try
        {
            var runner = Game.Boot("{\"name\":\"Kim\",\"hasPlayerFirstBoot\":true}");
            Game.Home(runner);
            Game.Click("ViewHome/ButtonSolo");
            Game.Until<StateSelectTournament>(runner, 60);
            Engine.Frames(60);
            Game.Click("ViewSelectTournament/Button4");
            Game.Until<StateSelectDojanOpponent>(runner, 60);
            Engine.Frames(60);
            Game.Click("ButtonOpponent2");
            Game.Until<StateGame>(runner, 600);
            var session = runner.session;
            Assert.Equal(GameMode.Normal, session.gameSession.mode);

            Game.Until<StateGame>(runner);
            // Waits at most 400 frames for the confirmed phase to reach Arena, so the held buttons
            // act in the fight and not during the countdown.
            for (int n = 0; n < 400 && runner.session.stateGame.GameRunner.confirmedPhase != tkd.SimulationPhase.Arena; n++) Engine.Frame();
            Game.Hold("ButtonRight");
            Engine.Frames(40);
            Game.Hold("ButtonAttackHigh");
            Engine.Frames(120);
            var game = runner.session.stateGame.GameRunner;
            // Score is read through a pointer into the confirmed state, hence the unsafe class;
            // the HUD must show it zero-padded to two digits, e.g. 4 as "04".
            int score = game.confirmedState.Player(0)->Score;
            Assert.True(score > 0);
            Assert.Equal(score.ToString("D2"), Game.Find("ViewHud/Player0/Score").GetComponent<tk2dTextMesh>().text);
            Assert.Equal("00:58", Game.Find("ViewHud/Time").GetComponent<tk2dTextMesh>().text);

            // Releasing every touch ends the held buttons before the pause is tapped.
            Input.SetTouches();
            Game.Click("ViewHud/ButtonPause");
            Engine.Frames(30);
            Assert.Equal(View.State.SHOWING, session.viewManager.GetView<ViewPause>().state);
            // The clock still reads 00:58 after 30 paused frames and drops only once play resumes.
            Assert.Equal("00:58", Game.Find("ViewHud/Time").GetComponent<tk2dTextMesh>().text);
            Game.Click("ViewPause/Board/ButtonResume");
            Engine.Frames(90);
            Assert.Equal("00:57", Game.Find("ViewHud/Time").GetComponent<tk2dTextMesh>().text);

            // A replay starts the next match with the result gone; its score board leads back to the opponents.
            Game.Until<StateScoreBoard>(runner, 15000);
            Engine.Frames(120);
            Game.Click("ViewResult/ButtonReplay");
            Game.Until<StateGame>(runner, 600);
            Engine.Frames(250);
            // Checked 250 frames after the replay starts, so the result view must have left by
            // then.
            Assert.DoesNotContain(session.viewManager.activeViews, v => v is ViewResult);
            Game.Until<StateScoreBoard>(runner, 15000);
            Engine.Frames(120);
            Game.Click("ViewResult/ButtonOKDojang");
            Game.Until<StateSelectDojanOpponent>(runner, 60);
            Assert.Empty(Engine.exceptions);
        }
        finally
        {
            // Count 0 in finally removes the unlock even when an assertion fails, so it cannot
            // leak into later tests.
            Unibiller.RecordPurchaseForTest(Store.UnlockId, 0);
        }
    }
}
