/*
 * Game state that shows the tournament bracket for one arena and starts the next match. The
 * constructor fixes the arena for both sides and the result carried in from the previous screen.
 * Begin sets up audio and a fresh non-networked session, and creates and saves a tournament when
 * none is running and no result was passed. For a Loser or Winner result the view plays an
 * animation that returns to tournament selection; otherwise it redraws the bracket. Next saves and
 * sets up a game runner, which Update drives until PreGame and then hands to StatePreGame.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Hello.Dependency;
using Hello.Resources;
using CalmefenLibrary;
using tkd;
using tkd.tools;
using tkd_game;
using tkd_unity;
using UnityEngine;
using Action = System.Action;

public class StateTournamentProgression : BaseState
{

    private TkdPlayerOptions playerOptions = new TkdPlayerOptions();
    private TkdPlayerOptions aiOptions = new TkdPlayerOptions();
    private ProgressResult progression;

    private TkdGameRunner runner = null;

    private ViewTournamentProgression viewTournamentProgression;

    private bool enableArenaCameras = false;

    /// <summary>
    /// Loser and Winner play the lose or win animation and then return to tournament selection.
    /// WonMatch plays a progression sound and animates the tree as won. Nothing is a plain visit.
    /// </summary>
    public enum ProgressResult
    {
        Nothing = 0,
        Winner,
        WonMatch,
        Loser,
    }

    public StateTournamentProgression(Arena arena, ProgressResult progression = ProgressResult.Nothing)
    {
        aiOptions.Arena = (byte)arena;
        aiOptions.ArenaSet = true;

        playerOptions.Arena = (byte)arena;
        playerOptions.ArenaSet = true;

        this.progression = progression;
    }

    public override void Begin()
    {
        AudioInterface.GenericAction("SetAmbienceToTournament");
        AudioInterface.FadeOutChannel("Music");
        AudioInterface.PlayDefinedSound("Ambience", "PlayAmbience", session.loadedArena.arena);
        if (progression == ProgressResult.WonMatch)
        {
            AudioInterface.PlaySound("gui_TournamentProgression");
        }

        playerOptions.Name = session.playerInfo.name;
        playerOptions.Avatar = (byte)session.playerInfo.avatar;
        playerOptions.Powers = new byte[] { (byte)Power.jab, (byte)Power.roundhouse_kick, (byte)Power.turning_kick };


        AudioInterface.GenericAction("SetVoice", 0, OpponentDatabase.Instance.GetUser().voice);

        session.gameSession = new GameSession();
        session.gameSession.isNetworked = false;
        session.gameSession.SetMe(session.playerInfo);

        bool newTournament = false;

        // create a new tournament if the previous one already is won before we have selected another tournament
        if (!session.tournament.isInProgress && progression == ProgressResult.Nothing)
        {
            Debug.Log("Creating new tournament! " + session.tournament);
            newTournament = true;
            session.tournament.CreateNewTournament(OpponentDatabase.Instance.GetRandomAndUser((Arena)playerOptions.Arena, 8));
            session.tournament.Save();
        }

        viewManager.RemoveAllActiveViews();
        viewTournamentProgression = viewManager.AddToActiveViews<ViewTournamentProgression>();
        viewTournamentProgression.buttonBack.Click = GoBack;
        viewTournamentProgression.buttonNext.Click = OnClickedNext;
        viewTournamentProgression.SetArena(session.tournament.arena);

        // Input is disabled during the result animations, so GoBack ignores back presses until the
        // callback leaves the state.
        if (progression == ProgressResult.Loser)
        {
            viewTournamentProgression.inputEnabled = false;
            viewTournamentProgression.PlayLoseAnimation(GotoSelectTournament);
        }
        else if (progression == ProgressResult.Winner)
        {
            viewTournamentProgression.inputEnabled = false;
            viewTournamentProgression.PlayWinAnimation(GotoSelectTournament);
        }
        else
        {
            viewTournamentProgression.inputEnabled = true;
            // newTournament is passed so that a fresh bracket animates the same way as after a won
            // match.
            viewTournamentProgression.UpdateTree(session.tournament.tree, progression, newTournament);
        }

        // Arena cameras are turned off here; the arena leaves in-game mode later in Update, once
        // the view is idle.
        session.loadedArena.DisableCameras();
        enableArenaCameras = true;
    }

    private void GotoSelectTournament()
    {
        session.GotoState(new StateSelectTournament(), true);
    }

    public override void Update()
    {
        base.Update();
        if (enableArenaCameras && viewManager.GetView<ViewTournamentProgression>().state == ViewState.Idle)
        {
            enableArenaCameras = false;
            session.loadedArena.SetInGame(false);
        }

        if (runner != null)
        {
            runner.Update(playerOptions, aiOptions);
            if (runner.confirmedPhase == SimulationPhase.PreGame)
            {
                session.GotoState(new StatePreGame(runner), true);
            }
        }
    }


    public override void End()
    {
        var view = viewManager.GetView<ViewTournamentProgression>();
        view.buttonBack.Click = null;
        view.buttonNext.Click = null;
    }

    public override void GoBack()
    {
        if (viewManager.GetView<ViewTournamentProgression>().inputEnabled)
        {
            AudioInterface.PlaySound("gui_Button");
            session.GotoState(new StateSelectTournament(), true);
        }
    }

    private void OnClickedNext()
    {
        // Next does nothing once the tournament is won.
        if (!session.tournament.isWon)
        {
            AudioInterface.PlaySound("gui_ButtonConfirm");
            // The tournament is saved before the next opponent is taken from it and the match is
            // set up.
            session.tournament.Save();
            ChooseOpponentAndGotoPreGame(session.tournament.GetNextMatchOpponent());
        }
    }

    private void ChooseOpponentAndGotoPreGame(OpponentDefinition opponent)
    {

        AudioInterface.GenericAction("SetVoice", 1, opponent.voice);

        // Unlike the dojang state, the chosen opponent is stored on the game session.
        session.gameSession.opponent = opponent;
        // An opponent's own AI behavior takes priority; otherwise the configuration named for its
        // difficulty is used.
        string behaviorName = opponent.specificAiBehavior != null ? opponent.specificAiBehavior.name
                               : OpponentDatabase.Instance.difficultySetting.GetDifficultyName((int)opponent.difficulty);



        aiOptions.Name = opponent.firstName;
        aiOptions.Avatar = (byte)opponent.avatar;
        aiOptions.Powers = new byte[] { (byte)Power.jab, (byte)Power.roundhouse_kick, (byte)Power.turning_kick };

        // Tournament matches always run in GameMode.Normal.
        runner = session.CreateTkdGameRunner(GameMode.Normal);
        runner.Setup(new tkd_game.GameConfig
        {
            repository = new TkdUnityRepository(),
            deviceName = "TKD" + System.Guid.NewGuid().GetHashCode(),
            aiConfigFile = behaviorName
        });
    }

    public override IList<IDependency> GetDependencies()
    {
        var list = new List<IDependency>();
        list.Add(new DependencyGUI(session));
        // The arena to load comes from the current tournament, not from the arena given to the
        // constructor.
        list.Add(new DependencyArena(session, session.tournament.arena));
        return list;
    }
}
