using UnityEngine;
using tkd;

public partial class StateScoreBoard : BaseState
{
    private unsafe bool isLocalPlayerWinner
    {
        get { return localPlayer->Score > opponentPlayer->Score; }
    }

    /// <summary>
    /// Shows the result and counts it: a networked match in the player's multiplayer record, a
    /// solo one in the tournament. The winner may pick a dance; the buttons follow the kind of
    /// match.
    /// </summary>
    public override unsafe void Begin()
    {
        connectionHandling = new ConnectionHandling(viewManager, ClickedOkInDisconnectView);
        bool won = isLocalPlayerWinner;
        bool networked = session.gameSession.isNetworked;
        bool dojang = !networked && session.tournament.arena == Arena.Dojang;

        if (won) session.gameSession.MatchesWon++; else session.gameSession.MatchesLost++;
        if (networked)
        {
            if (won) session.playerInfo.wonMultiPlayer++; else session.playerInfo.lostMultiPlayer++;
            session.playerInfo.Save();
        }
        else
        {
            HandleSinglePlayer();
        }

        view = viewManager.AddToActiveViews<ViewResult>();
        view.inputEnabled = false;
        // The board with the scores is under YouWin for either result; only its label tells.
        view.TextWin.transform.parent.gameObject.SetActive(won);
        view.TextLose.transform.parent.gameObject.SetActive(!won);
        view.groupYouLose.gameObject.SetActive(!won);
        view.gameScore[0].text = localPlayer->Score.ToString();
        view.gameScore[1].text = opponentPlayer->Score.ToString();
        view.matchHistory[0].text = session.gameSession.MatchesWon.ToString();
        view.matchHistory[1].text = session.gameSession.MatchesLost.ToString();

        view.buttonOK.gameObject.SetActive(!networked && !dojang);
        view.buttonOKDojang.gameObject.SetActive(dojang);
        view.buttonReplay.gameObject.SetActive(networked || dojang);
        view.buttonHome.gameObject.SetActive(networked);
        view.buttonOK.Click = OnClickedOKInSinglePlayer;
        view.buttonOKDojang.Click = OnClickedOKInSinglePlayer;
        view.buttonHome.Click = OnClickedHomeInNetwork;
        if (!networked)
        {
            view.buttonReplay.Click = OnClickedReplayInDojan;
        }
        // The host of a LAN match has no opponent id (only the joiner counts free matches).
        else if (session.opponentId == null || session.playerInfo.isAllowedToJoin(session.opponentId, session))
        {
            view.buttonReplay.Click = OnClickedReplayInNetwork;
        }
        else
        {
            view.buttonReplay.Click = TriedToReplayButWasNotAllowed;
        }
        for (int i = 0; i < view.danceButtons.Length; i++)
        {
            int dance = i;
            view.danceButtons[i].gameObject.SetActive(won);
            view.danceButtons[i].Click = () => ClickDance(dance);
        }

        (won ? view.resultWin : view.resultLose).Play(OnAnimationComplete);
    }

    /// <summary>
    /// The dance and the replay go to the simulation as the local player's action; a replay both
    /// players asked for starts the next match.
    /// </summary>
    public override void Update()
    {
        base.Update();
        connectionHandling.HandleConnectionIssues(runner);

        Input2 input = new Input2();
        if (replayPressed)
        {
            input.Action = tkd.Action.Replay;
        }
        else if (danceSelected)
        {
            input.Action = (byte)(tkd.Action.Dance + danceNumber);
        }
        runner.Update(input);

        if (runner.confirmedPhase == SimulationPhase.Improvise)
        {
            viewManager.RemoveFromActiveViews<ViewResult>();
            session.GotoState(new StateGame(runner), true);
        }
    }
}
