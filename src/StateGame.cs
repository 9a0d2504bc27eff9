/*
 * Runs a match frame by frame. It feeds HUD touch input to a TkdGameRunner, draws the HUD from the
 * runner's confirmed state and reacts to its predicted phase. In the countdown and arena phases it
 * updates the HUD, and in round idle it steps through a timed sequence of effect, Kooman, cover-up
 * and next round. In the scoreboard phase it moves to StateScoreBoard. Pausing, the next round and
 * the end of the match are not acted on directly. They are sent as input actions to the runner,
 * while the pause view follows isPaused each frame.
 */
using UnityEngine;
using tkd;
using tkd.State.Arena;
using SelleNo;
using System;
using RenvaTra.ChainReaction;
using Hello.Dependency;
using Hello.Validation;
using RalneTor;
using RalderelUtility;
using TkdSequenceCollections;

public partial class StateGame : BaseState
{
    TkdGameRunner runner;
    public TkdGameRunner GameRunner
    {
        get { return runner; }
    }
    ViewHud viewHud;
    bool enableCamera;
    /// <summary>
    /// Counts down in Update. With a value of 2, the intro starts on the third frame because of the
    /// post-decrement.
    /// </summary>
    int enableCameraDelayFrames;
    bool _isGoldenPoint;
    int previousCountDown;
    private int lastSecondsLeft;
    bool wantToPause;
    bool _transitionTriggered;
    public event Action<int, int> ScoreCallback;

    /// <summary>
    /// Taken from avatar 0's config and used to scale both players' bars.
    /// </summary>
    int maxStamina
    {
        get { return runner.confirmedState.Avatars[0].staminaConfig.maxAmount; }
    }

    public StateGame(TkdGameRunner r)
    {
        runner = r;
    }

    void StartRecording()
    {
        // Recording needs normal mode, a device that is not low-end, and the player not having
        // turned recording off.
        if (session.gameSession.mode == GameMode.Normal && !TkdPerformanceSettings.GetIsLowEndDevice() && !session.playerInfo.hasTurnedOffRecording) {
            Debug.Log("Start Recording session.playerInfo.hasTurnedOffRecording" + session.playerInfo.hasTurnedOffRecording + " " + session.gameSession.mode + " is lowend " + TkdPerformanceSettings.GetIsLowEndDevice());
            HelloEveryplay.Instance.StartRecording();
        }
    }

    void RemoveTutorial()
    {
        Tutorial tutorial = viewManager.GetView<ViewTutorial>().GetComponent<Tutorial>();
        GameObject.Destroy(tutorial);
    }

    void ClickedOkInDisconnectView()
    {
        GoogleAnalyticsTkd.Disconnected("Game");
        // The runner is disposed before leaving so the match stops before home loads.
        runner.Dispose();
        session.GotoState(new StateHome(StateHome.State.Default));
    }

    public override void End()
    {
        HelloEveryplay.Instance.StopRecording();
        // Stops recording, releases connection handling, removes the tutorial component and
        // detaches the pause button handler.
        connectionHandling.Dispose();
        RemoveTutorial();
        viewHud.buttonPause.Click = null;
    }

    /// <summary>
    /// updateRunner gates runner.Update. It starts true and ResumeRunner sets it back to true.
    /// </summary>
    bool updateRunner = true;
    ConnectionHandling connectionHandling;
    SimulationPhase lastPhase;
    bool roundIdleIsDone;
    float roundNextStepAt;
    int roundStep;
    int lastRound = -1;
    int previousTimeLeft = 5;
    Arena arena;
    /// <summary>
    /// unsafe is needed because Player() returns a pointer that is dereferenced below.
    /// </summary>
    public override unsafe void Update()
    {
        base.Update();

        if (enableCamera) {
            if (enableCameraDelayFrames-- <= 0) {
                enableCamera = false;
                session.loadedArena.PlayCameraIntroAnimation();
            }
        }

        if (runner.predictedPhase == SimulationPhase.Countdown || runner.predictedPhase == SimulationPhase.Arena) {
            // The phase choice follows the predicted phase, but the numbers shown come from the
            // confirmed state.
            UpdateHud(runner.confirmedState.Arena(), runner.predictedPhase == SimulationPhase.Countdown);
            UpdatePlayerHud(*runner.confirmedState.Player(0), 0);
            UpdatePlayerHud(*runner.confirmedState.Player(1), 1);
        }

        if (updateRunner) {
            // Input is sampled every frame while the runner runs, including any pause or round
            // action.
            runner.Update(GetUserInput());
        }

        connectionHandling.HandleConnectionIssues(runner);

        if (connectionHandling.HasInGameConnectionIssues) {
            viewManager.RemoveFromActiveViews<CoverUpView>();
        }

        // The setter returns early when nothing changed, so the pause view is only added or
        // removed on a change.
        viewIsPaused = isPaused;

        switch (runner.predictedPhase) {
        case SimulationPhase.Countdown:
            HandleCountDown();
            break;
        case SimulationPhase.Arena:
            HandleArena();
            break;
        case SimulationPhase.RoundIdle:
            HandleRoundIdle();
            break;
        case SimulationPhase.Scoreboard:
            roundIdleIsDone = false;
            session.loadedArena.RemoveScreenEffect();
            session.GotoState(new StateScoreBoard(runner));
            break;
        }

        // Input enabling runs only on a phase change, so the pause view's own toggling is not
        // overridden every frame.
        if (lastPhase != runner.predictedPhase) {
            lastPhase = runner.predictedPhase;
            switch (runner.predictedPhase) {
            case SimulationPhase.Arena:
                viewHud.inputEnabled = true;
                break;
            case SimulationPhase.Countdown:
            case SimulationPhase.RoundIdle:
                viewHud.inputEnabled = false;
                break;
            }
        }
    }

    void HandleRoundIdle()
    {
        // Once the sequence finishes, this waits for the runner to leave round idle after the
        // NextRound or EndMatch input.
        if (roundIdleIsDone) {
            return;
        }

        // A zero roundNextStepAt marks the first idle frame. BeginNewRound and
        // GotoNextRoundFromIdle reset it to zero.
        if (roundNextStepAt == 0f) {
            roundNextStepAt = Time.realtimeSinceStartup + 1.5f;
            session.loadedArena.TriggerScreenEffect();
            roundStep = 0;
        }

        switch (roundStep) {
        case 0:
            // The timeline runs about 1.5 s to Kooman and 2 s more to the cover-up. Once the cover
            // is fully shown, a further 1 s passes before the next round.
            if (roundNextStepAt < Time.realtimeSinceStartup) {
                roundNextStepAt = Time.realtimeSinceStartup + 2f;
                PlayKooman();
                roundStep++;
            }
            break;
        case 1:
            if (roundNextStepAt < Time.realtimeSinceStartup) {
                viewManager.AddToActiveViews<CoverUpView>();
                roundStep++;
            }
            break;
        case 2:
            // This step waits on the view's state rather than a timer.
            if (viewManager.GetView<CoverUpView>().state == View.State.SHOWING) {
                roundNextStepAt = Time.realtimeSinceStartup + 1f;
                roundStep++;
            }
            break;
        case 3:
            if (roundNextStepAt < Time.realtimeSinceStartup) {
                GotoNextRoundFromIdle();
            }
            break;
        }
    }

    void GotoNextRoundFromIdle()
    {
        Debug.Log("Continue next round!");

        viewManager.RemoveFromActiveViews<CoverUpView>();

        if (session.gameSession.mode == GameMode.FirstBoot) {
            viewHud.inputEnabled = false;
            ViewStoryPopup.ShowPopup<ViewStoryPopup>(viewManager, viewHud, "firstbootdone.title", "firstbootdone.bread", null, EndFirstBoot);
            // This moves roundStep past 3, so the idle sequence stops while the popup's close
            // callback takes over. roundIdleIsDone stays false, so no round action is sent.
            roundStep++;
        }
        else {
            // This makes GetUserInput send NextRound or EndMatch to the runner.
            roundIdleIsDone = true;
            roundNextStepAt = 0f;
            roundStep++;
        }
    }

    void EndFirstBoot()
    {
        ChainReactionRunner chainRunner = ChainReactionRunner.Create();
        var chain = chainRunner.chain;

        // The chain waits until the popup starts hiding, then goes home, then disposes its own
        // runner.
        chain.WaitUntil(() => {
            return viewManager.GetView<ViewStoryPopup>().state == View.State.HIDING;
        });

        chain.AddAction(() => OnClickedHomeInPauseView());


        chain.AddAction(() => {
            chainRunner.Dispose();
        });
    }

    void ApplyTint()
    {
        TkdTintSettings tintSettings = session.loadedArena.GetComponent<TkdTintSettings>();
        for (int i = 0; i < 2; ++i) {
            // Applied to both avatars. A userToken that is not a TkdAvatarNew would give null and
            // throw.
            TkdAvatarNew avatar = runner.gameConfig.arenaConfig.GetAvatarNew(i).userToken as TkdAvatarNew;
            avatar.ApplyTintSettings(tintSettings);
        }
    }

    void RemoveAvatarControllers()
    {
        for (int i = 0; i < 2; ++i) {
            TkdAvatarNew avatar = runner.gameConfig.arenaConfig.GetAvatarNew(i).userToken as TkdAvatarNew;
            AvatarController controller = avatar.gameObject.GetComponent<AvatarController>();
            controller.enabled = false;
        }
    }

    void BeginNewRound(int round)
    {
        // This guard makes repeated calls within one round harmless. Rounds are zero-based, so
        // round 0 shows as 1.
        if (round == lastRound) {
            return;
        }

        session.loadedArena.RemoveScreenEffect();
        roundNextStepAt = 0f;
        roundIdleIsDone = false;
        isGoldenPoint = false;
        viewHud.players[0].ResetAnimations();
        viewHud.players[1].ResetAnimations();
        viewHud.spriteRound1.SetSprite("round" + (round + 1));
        viewHud.textRound.text = (round + 1).ToString();
        StopAndRewind(viewHud.animationHong, viewHud.animationChong, viewHud.animationSijak, viewHud.animationJunbi, viewHud.animationGoldenPoint, viewHud.animationKooman);
        PlaySequenceOnce("AvatarMale01@IntroAnimation02", "AvatarMale01@IntroAnimation03");

        // The second round counts a networked match with a known opponent once, guarded by
        // lastRound.
        if (round == 1 && session.gameSession.isNetworked && session.opponentId != null) {
            session.playerInfo.increasePlayedMatchesWithOpponent(session.opponentId);
        }

        if (round == 2) {
            StartRecording();
        }

        lastRound = round;
    }

    /// <summary>
    /// Each animation is stopped if it is playing, then sampled at its start so its first frame
    /// shows.
    /// </summary>
    void StopAndRewind(params CalmefenSequencePlayer[] anims)
    {
        foreach (var animation in anims) {
            if (animation.isPlaying) {
                animation.Stop();
            }

            animation.SampleStart();
        }
    }

    void PlaySequenceOnce(params string[] animationNames)
    {
        for (int i = 0; i < 2; ++i) {
            TkdAvatarNew avatar = runner.gameConfig.arenaConfig.GetAvatarNew(i).userToken as TkdAvatarNew;

            // Adds the controller if it is missing. RemoveAvatarControllers disables this same
            // component.
            AvatarController controller = avatar.gameObject.GetOrAddComponent<AvatarController>();
            controller.FramesPerSecond = 60;
            controller.PlaySequenceOnce(animationNames);
        }
    }

    void PlayKooman()
    {
        // This guard keeps a second call from restarting the sound and animation.
        if (viewHud.animationKooman.isPlaying) {
            return;
        }
        viewHud.SoundKooman.Play(0f, 1f);
        viewHud.animationKooman.Play();
    }


    bool isGoldenPoint
    {
        get { return _isGoldenPoint; }
        // Golden point shows its text and hides the timer, round labels and pause button. The
        // timer is also always hidden in tutorial mode.
        set {
            _isGoldenPoint = value;

            if (viewHud.textGoldenPoint != null) {
                viewHud.textGoldenPoint.gameObject.SetActive(value);
            }
            viewHud.textTime.gameObject.SetActive(!value && !(session.gameSession.mode == GameMode.Tutorial));
            viewHud.textRound.gameObject.SetActive(!value);
            viewHud.textRoundTitle.gameObject.SetActive(!value);
            viewHud.buttonPause.gameObject.SetActive(!value);

            if (_isGoldenPoint) {
                viewHud.animationGoldenPoint.Stop();
                // The animation restarts from its first frame each time golden point turns on.
                viewHud.animationGoldenPoint.SampleStart();
                viewHud.animationGoldenPoint.Play();
            }
            else {
                viewHud.animationGoldenPoint.Stop();
                viewHud.animationGoldenPoint.SampleStart();
            }
        }
    }

    string FormatIntToTime(int timerSecondsLeft)
    {
        //simple but not verry efficient way of converting an int to min:sec!
        int minutes = timerSecondsLeft / 60;
        // For example, 125 gives minutes 2 and seconds 5, shown as "02:05".
        int seconds = timerSecondsLeft % 60;
        return minutes.ToString("D2") + ":" + seconds.ToString("D2");
    }

    void UpdatePlayerHud(Player player, int playerId)
    {
        int scoreDifference = viewHud.players[playerId].SetScore(player.Score);
        // For example, stamina 30 against a max of 120 fills a quarter of the bar.
        float currentAmount = (float)player.Stamina / maxStamina;
        float currentMax = (float)player.StaminaMax / maxStamina;
        viewHud.players[playerId].spriteStaminaBarCurrentAmount.SetPercent(currentAmount);
        viewHud.players[playerId].spriteStaminaCurrentMaxBar.SetPercent(currentMax);

        #region Stamina Low Animation
        // The low-stamina animation is only started when it is not already playing, so it is not
        // restarted each frame.
        if (ArenaSim.IsStaminaLow(runner.confirmedState, playerId) && !viewHud.players[playerId].staminaLowAnimation.isPlaying) {
            viewHud.players[playerId].staminaLowAnimation.Play();
        }
        #endregion

        // delegate score update to the gamescript
        if (scoreDifference > 0 && ScoreCallback != null) {
            // Only score gains reach listeners. No change or a loss does not.
            ScoreCallback.Invoke(playerId, scoreDifference);
        }
    }

    public Input2 GetUserInput()
    {
        if (viewHud == null) {
            // With no HUD yet, no buttons are pressed and no action is sent.
            return default(Input2);
        }

        Input2 input = new Input2();
        input.ButtonHigh = viewHud.buttonAttackHigh.IsTouchDown;
        input.ButtonLow = viewHud.buttonAttackLow.IsTouchDown;
        input.ButtonBlock = viewHud.buttonBlock.IsTouchDown;
        input.ButtonBackward = viewHud.buttonLeft.IsTouchDown;
        input.ButtonForward = viewHud.buttonRight.IsTouchDown;
        input.ButtonPower = viewHud.buttonFocus.IsTouchDown;

        // Round idle being done takes priority over a pause request. A Round value of 3 or more
        // ends the match instead of starting the next round.
        if (roundIdleIsDone) {
            if (Round >= 3) {
                input.Action = tkd.Action.EndMatch;
            }
            else {
                input.Action = tkd.Action.NextRound;
            }
        }
        else if (wantToPause) {
            input.Action = tkd.Action.Pause;
        }
        else {
            input.Action = 0;
        }


        // Buttons are drawn pressed only while the confirmed phase is Arena.
        if (runner.confirmedPhase == SimulationPhase.Arena) {
            viewHud.buttonAttackHigh.SetVisuallyDown(input.ButtonHigh);
            viewHud.buttonAttackLow.SetVisuallyDown(input.ButtonLow);
            viewHud.buttonBlock.SetVisuallyDown(input.ButtonBlock);
            viewHud.buttonLeft.SetVisuallyDown(input.ButtonBackward);
            viewHud.buttonRight.SetVisuallyDown(input.ButtonForward);
            viewHud.buttonFocus.SetVisuallyDown(input.ButtonPower);
        }

        return input;
    }

    public override void GoBack()
    {
        TogglePause();
    }

    void TogglePause()
    {
        AudioInterface.PlaySound("gui_Button");
        // Only the request flips here. The runner gets it as a Pause action, and the view follows
        // isPaused in Update.
        wantToPause = !wantToPause;
        Debug.Log("TogglePause to wantToPause " + wantToPause);
    }

    private bool viewIsPaused
    {
        get {
            return viewManager.GetView<ViewPause>().state == View.State.SHOWING;
        }
        set {
            if (viewIsPaused == value) {
                return;
            }

            if (value) {
                viewHud.inputEnabled = false;
                // Handlers are attached when shown and cleared when hidden, so a hidden pause view
                // does not react to clicks.
                var pauseView = viewManager.AddToActiveViews<ViewPause>();
                pauseView.buttonHome.Click = OnClickedHomeInPauseView;
                pauseView.buttonResume.Click = OnClickedResumeInPauseView;
                Everyplay.PauseRecording();
            }
            else {
                viewHud.inputEnabled = true;
                var pauseView = viewManager.RemoveFromActiveViews<ViewPause>();
                pauseView.buttonHome.Click = null;
                pauseView.buttonResume.Click = null;
                Everyplay.ResumeRecording();
            }
        }
    }

    void OnClickedResumeInPauseView()
    {
        AudioInterface.PlaySound("gui_Button");
        // Clearing the request lets the runner unpause, and the view then closes through isPaused.
        wantToPause = false;
    }

    void OnClickedHomeInPauseView()
    {
        AudioInterface.PlaySound("gui_Button");
        runner.Dispose();
        session.GotoState(new StateHome(StateHome.State.Default));
    }


    void PlayHong()
    {
        viewHud.SoundHong.Play(0f, 1f);
        viewHud.animationHong.Play();
    }

    void ResumeRunner()
    {
        updateRunner = true;
    }
}
