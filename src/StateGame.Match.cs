using UnityEngine;
using tkd;
using tkd.State.Arena;

public partial class StateGame : BaseState
{
    const string TutorialResource = "Tutorial/Tutorial";

    /// <summary>
    /// The HUD comes up with both names; the tutorial match also starts the tutorial and marks it
    /// as played.
    /// </summary>
    public override void Begin()
    {
        viewHud = viewManager.AddToActiveViews<ViewHud>();
        connectionHandling = new ConnectionHandling(viewManager, ClickedOkInDisconnectView);

        bool isTutorial = session.gameSession.mode == GameMode.Tutorial;
        viewHud.StartNewGame(isTutorial);
        viewHud.buttonPause.Click = TogglePause;
        for (int i = 0; i < 2; i++) {
            viewHud.players[i].textName.text = runner.PlayerName(i);
        }
        isGoldenPoint = false;
        ApplyTint();

        enableCamera = true;
        enableCameraDelayFrames = 1;

        if (isTutorial) {
            session.playerInfo.hasPlayedTutorial = true;
            session.playerInfo.Save();
            Tutorial tutorial = viewManager.AddToActiveViews<ViewTutorial>().gameObject.AddComponent<Tutorial>();
            tutorial.Init(Resources.Load(TutorialResource, typeof(TutorialStep)) as TutorialStep, viewManager, session);
        }
    }

    /// <summary>The round being fought, counted from 1.</summary>
    private int Round
    {
        get { return runner.confirmedState.Arena().Round + 1; }
    }

    private bool isPaused
    {
        get { return runner.confirmedState.Arena().IsPaused; }
    }

    /// <summary>
    /// The referee's calls count the fighters in: chong, hong, then junbi (ready) on the last
    /// second; sijak (begin) comes with the fight.
    /// </summary>
    private void HandleCountDown()
    {
        ArenaState arenaState = runner.confirmedState.Arena();
        BeginNewRound(arenaState.Round);

        int secondsLeft = arenaState.SecondsLeft;
        if (secondsLeft == previousCountDown) {
            return;
        }
        previousCountDown = secondsLeft;
        switch (secondsLeft) {
        case 3:
            viewHud.animationCountDown.Play();
            viewHud.SoundChong.Play(0f, 1f);
            viewHud.animationChong.Play();
            break;
        case 2:
            PlayHong();
            break;
        case 1:
            viewHud.SoundJunbi.Play(0f, 1f);
            viewHud.animationJunbi.Play();
            break;
        }
    }

    private void HandleArena()
    {
        ArenaState arenaState = runner.confirmedState.Arena();
        if (previousCountDown != 0) {
            previousCountDown = 0;
            previousTimeLeft = 5;
            viewHud.SoundSijak.Play(0f, 1f);
            viewHud.animationSijak.Play();
            RemoveAvatarControllers();
        }

        if (arenaState.IsGoldenPoint != isGoldenPoint) {
            isGoldenPoint = arenaState.IsGoldenPoint;
        }

        // The five-seconds-left warning plays once, when the clock first shows 5.
        int secondsLeft = arenaState.SecondsLeft;
        if (secondsLeft <= 5 && previousTimeLeft == 5 && session.gameSession.mode != GameMode.Tutorial) {
            previousTimeLeft = secondsLeft - 1;
            viewHud.animationFiveSecondsLeft.Play();
        }
    }

    /// <summary>
    /// The clock shows the round's whole length during the countdown and the time left (mm:ss)
    /// in the fight.
    /// </summary>
    private void UpdateHud(ArenaState arena, bool isCountdown)
    {
        int secondsLeft = isCountdown ? arena.RoundFrames / ArenaSim.FPS : arena.SecondsLeft;
        if (secondsLeft != lastSecondsLeft) {
            lastSecondsLeft = secondsLeft;
            viewHud.textTime.text = FormatIntToTime(secondsLeft);
        }
    }
}
