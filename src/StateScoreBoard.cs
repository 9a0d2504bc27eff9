/*
 * Game state for the end-of-match score screen. It records single-player results into the saved
 * player and tournament data, then routes to the next state by mode and outcome. Every exit path
 * disposes the runner before asking the session to switch state. Replay and dance choices are only
 * stored here as flags and a number. End detaches the view's button handlers, and GoBack does
 * nothing until OnAnimationComplete has enabled the view's input.
 */
using System.Collections.Generic;
using Hello;
using Hello.Dependency;
using Hello.Extensions;
using CalmefenAccess;
using CalmefenGameMath;
using udpkit;

using tkd;
using tkd.Multiplayer;
using tkd.State;
using tkd.State.Arena;
using tkd.State.Input;

public partial class StateScoreBoard : BaseState
{
    ViewResult view;

    TkdGameRunner runner;
    unsafe Player* localPlayer { get { return runner.confirmedState.Player(runner.localPlayerIndex); } }
    /// <summary>
    /// With two players, 1 minus the local index picks the other slot: local 0 gives 1, local 1
    /// gives 0.
    /// </summary>
    unsafe Player* opponentPlayer { get { return runner.confirmedState.Player(1 - runner.localPlayerIndex); } }

    public StateScoreBoard(TkdGameRunner r)
    {
        runner = r;
    }

    void ClickedOkInDisconnectView()
    {
        GoogleAnalyticsTkd.Disconnected("ScoreBoard");
        runner.Dispose();
        session.GotoState(new StateHome(StateHome.State.Default), true);
    }

    void FocusCameraOnWinner()
    {
        
    }

    byte danceNumber;
    bool replayPressed = false;
    bool danceSelected = false;
    ConnectionHandling connectionHandling;
    void HandleSinglePlayer()
    {
        if (isLocalPlayerWinner)
        {
            session.playerInfo.wonSinglePlayer++;
            session.playerInfo.Save();

            // The user's match win is recorded and the rest simulated before isWon is checked
            // below, and the result is saved right away.
            session.tournament.SetMatchWonByUserAndSimulateRest();
            session.tournament.Save();

            if (session.tournament.isWon)
            {
                GoogleAnalyticsTkd.TournamentChampion(session.tournament.arena);
                // A tournament win unlocks the next arena in the order Iran, Mexico, Korea; day
                // and night variants count alike, and Korea only sets a flag.
                if (session.tournament.arena == Arena.Iran || session.tournament.arena == Arena.Iran_Night)
                {
                    session.playerInfo.Unlock(Arena.Mexico, true);
                    session.playerInfo.Save();
                }
                else if (session.tournament.arena == Arena.Mexico || session.tournament.arena == Arena.Mexico_Night)
                {
                    session.playerInfo.Unlock(Arena.Korea, true);
                    session.playerInfo.Save();
                }
                else if (session.tournament.arena == Arena.Korea || session.tournament.arena == Arena.Korea_Night)
                {
                    session.playerInfo.wonKorea = true;
                    session.playerInfo.Save();
                }
            }
        }
        else
        {
            session.playerInfo.lostSinglePlayer++;
            session.playerInfo.Save();

            GoogleAnalyticsTkd.TournamentEliminated(session.tournament.arena);
            // A loss replaces the tournament with a fresh one in the same arena and saves it.
            session.tournament = new Tournament(session.tournament.arena);
            session.tournament.Save();
        }
    }

    void OnAnimationComplete()
    {
        view.inputEnabled = true;
    }

    void ClickDance(int index)
    {
        if (isLocalPlayerWinner)
        {
            // Only the winner's dance buttons are hidden after a choice; for the loser they stay
            // visible.
            view.danceButtons.ForEach(x=>x.gameObject.SetActive(false));
        }

        danceSelected = true;
        // Cast to byte, so index has to fit 0 to 255.
        danceNumber = (byte)index;
    }
    
    void OnClickedReplayInNetwork()
    {
        AudioInterface.PlaySound("gui_Button");

        replayPressed = true;
    }

    void OnClickedReplayInDojan()
    {
        AudioInterface.PlaySound("gui_Button");

        replayPressed = true;
    }

    void TriedToReplayButWasNotAllowed()
    {
        AudioInterface.PlaySound("gui_Button");

        runner.Dispose();
        session.GotoState(new StateHome(StateHome.State.ShowBuyPopupFromGame), true);
    }

    void OnClickedHomeInNetwork()
    {
        AudioInterface.PlaySound("gui_Button");

        runner.Dispose();
        session.GotoState(new StateHome(StateHome.State.Default), true);
    }

    void OnClickedOKInSinglePlayer()
    {
        AudioInterface.PlaySound("gui_Button");

        // The winner flag is read before the runner is disposed and used only after that.
        var won = isLocalPlayerWinner;
        runner.Dispose();

        // Order matters: Dojang goes to opponent selection whatever the result, and a tournament
        // win takes precedence over a single match win.
        if (session.tournament.arena == Arena.Dojang)
        {
            session.GotoState(new StateSelectDojanOpponent(), true);
        }
        else if (session.tournament.isWon)
        {
            session.GotoState(new StateTournamentProgression(session.tournament.arena, StateTournamentProgression.ProgressResult.Winner), true);
        }
        else if(won)
        {
            session.GotoState(new StateTournamentProgression(session.tournament.arena, StateTournamentProgression.ProgressResult.WonMatch), true);          
        }
        else
        {
            session.GotoState(new StateTournamentProgression(session.tournament.arena, StateTournamentProgression.ProgressResult.Loser), true);
        }
    }

    public override void End()
    {
        // Clearing the handlers stops the view from calling into this state after it has ended.
        view.buttonReplay.Click = null;
        view.buttonHome.Click = null;
        view.buttonOK.Click = null;
        view.buttonOKDojang.Click = null;
    }

    public override void GoBack()
    {
        // Back is ignored until input is enabled, then acts like Home when networked and like OK
        // otherwise.
        if (!view.inputEnabled) return;

        if (session.gameSession.isNetworked)
        {
            OnClickedHomeInNetwork();
        }
        else
        {
            OnClickedOKInSinglePlayer();
        }
    }

    public override IList<IDependency> GetDependencies()
    {
        var dependencies = new List<IDependency>();
        dependencies.Add(new DependencyGUI(session));
        return dependencies;
    }
}
