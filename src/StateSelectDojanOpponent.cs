/*
 * Game state for picking a dojang opponent to play against the AI. Begin fills both sides'
 * options, starts a fresh non-networked game session, creates a dojang tournament if none is in
 * progress, and wires the view's back button and opponent callback. Choosing an opponent creates
 * and sets up a game runner. From then on, Update passes both option sets to the runner each frame
 * and switches to StatePreGame once the runner confirms the PreGame phase.
 */
using System.Collections;
using System.Collections.Generic;
using Hello;
using Hello.Debug;
using Hello.Dependency;
using Hello.Resources;
using Hello.Validation;
using CalmefenLibrary;
using tk2dRuntime;
using tkd.unity;
using UnityEngine;
using tkd;
using tkd.tools;
using tkd_ai_server;
using tkd_game;
using tkd_unity;
using tkd_unity_lan;
using Action = System.Action;


public class StateSelectDojanOpponent : BaseState
{
    private TkdPlayerOptions playerOptions = new TkdPlayerOptions();
    private TkdPlayerOptions aiOptions = new TkdPlayerOptions();

    private TkdGameRunner runner = null;
    private ViewSelectDojanOpponent view;

    /// <summary>
    /// Set at the end of Begin so that Update calls SetInGame(false) on the loaded arena only once,
    /// on the first frame the view reports ViewState.Idle.
    /// </summary>
    private bool enableArenaCameras = false;


    public StateSelectDojanOpponent()
    {

    }

    public override void Begin()
    {
        // Both sides get the dojang arena and the same three powers; the AI's name and avatar are
        // filled only when an opponent is chosen.
        playerOptions.Avatar = (byte)session.playerInfo.avatar;
        playerOptions.Name = session.playerInfo.name;
        playerOptions.Arena = (byte)tkd.Arena.Dojang;
        playerOptions.Powers = new byte[] { (byte)Power.jab, (byte)Power.roundhouse_kick, (byte)Power.turning_kick };

        aiOptions.Arena = (byte)tkd.Arena.Dojang;
        aiOptions.Powers = new byte[] { (byte)Power.jab, (byte)Power.roundhouse_kick, (byte)Power.turning_kick };

        session.gameSession = new GameSession();
        session.gameSession.isNetworked = false;
        session.gameSession.SetMe(session.playerInfo);

		// If it's not in progress, create a new tournament with a random dojan opponent from the available.
		if (!session.tournament.isInProgress) {
			session.tournament.CreateNewTournament(OpponentDatabase.Instance.GetRandomAndUser(tkd.Arena.Dojang, 4));
		} 
        
        viewManager.RemoveAllActiveViews();
        view = viewManager.AddToActiveViews<ViewSelectDojanOpponent>();
        view.buttonBack.Click = GoBack;
        view.ClickedOpponent = OnClickedOpponent;

        if (session.playerInfo.hasCompletedTutorial)
        {
            view.ExclamationSprite.gameObject.SetActive(false);
        }

        enableArenaCameras = true;
    }

    public override void Update()
    {
        base.Update();
        if (enableArenaCameras && viewManager.GetView<ViewSelectDojanOpponent>().state == ViewState.Idle)
        {
            enableArenaCameras = false;
            session.loadedArena.SetInGame(false);
        }

        // The runner exists only after an opponent is chosen. Both option sets must keep being
        // passed in until the simulation reaches PreGame, and then the runner itself is handed to
        // the next state.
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
        // The callbacks are cleared so that clicks arriving after this state has ended no longer
        // reach it.
        var view = viewManager.GetView<ViewSelectDojanOpponent>();
        view.buttonBack.Click = null;
        view.ClickedOpponent = null;
    }

    public override void GoBack()
    {
        AudioInterface.PlaySound("gui_Button");
        session.GotoState(new StateSelectTournament(), true);
    }

    private void OnClickedOpponent(OpponentDefinition opponent)
    {
        AudioInterface.PlaySound("gui_Button");
        // Difficulty 1 is the training match and always starts; other difficulties open the
        // buy-game popup for players without premium.
        if (opponent.difficulty > 1 && !session.hasPremium)
        {
            ViewBuyGamePopup.ShowPopup(viewManager, view, "select.dojang.buygame.title", "select.dojang.buygame.bread", "dojang", session, null);
        }
        else
        {
            AudioInterface.GenericAction("StopMusic");
            ChooseOpponentAndGotoPreGame(opponent);
        }
    }

    private void ChooseOpponentAndGotoPreGame(OpponentDefinition opponent)
    {

        aiOptions.Name = opponent.firstName;
        aiOptions.Avatar = (byte)opponent.avatar;
        aiOptions.Arena = playerOptions.Arena;
        aiOptions.ArenaSet = true;

        AudioInterface.GenericAction("SetVoice", 0, OpponentDatabase.Instance.GetUser().voice);
        AudioInterface.GenericAction("SetVoice", 1, opponent.voice);

        playerOptions.ArenaSet = true;

        // Difficulty 1 plays in tutorial mode. Difficulty 3, for example, gives GameMode.Normal
        // with the AI configuration named for difficulty 3.
        var gameMode = opponent.difficulty == 1 ? GameMode.Tutorial : GameMode.Normal;

        runner = session.CreateTkdGameRunner(gameMode);
        // The device name is "TKD" followed by the hash of a new GUID, so it varies per setup and
        // may contain a minus sign.
        runner.Setup(new tkd_game.GameConfig
        {
            repository = new TkdUnityRepository(),
            deviceName = "TKD" + System.Guid.NewGuid().GetHashCode(),
            aiConfigFile = OpponentDatabase.Instance.difficultySetting.GetDifficultyName((int)opponent.difficulty)
        });
    }

    public override IList<IDependency> GetDependencies()
    {
        // Declares what must be loaded before this state runs: the GUI and the dojang arena.
        var list = new List<IDependency>();
        list.Add(new DependencyGUI(session));
        list.Add(new DependencyArena(session, Arena.Dojang));
        return list;
    }
}
