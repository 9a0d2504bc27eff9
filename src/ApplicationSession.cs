/*
 * Holds the state shared across the whole app: the state machine, view manager, loaded arena,
 * player info, store, language settings, and the current game session and tournament. The
 * constructor loads PlayerInfo first and then initialises the Store with it, because hasPremium
 * reads the store. GotoState attaches this session to a state and switches straight to it, or puts
 * a StateLoad in front of it while any dependency is still unloaded. CreateTkdGameRunner writes
 * the match mode and a static arena frame count before it builds a runner.
 */
using UnityEngine;

public class ApplicationSession
{
    public const string GUI_SCENE = "Gui";
    public const string BOOT_SCENE = "Boot";

    private Hello.ApplicationStateMachine.ApplicationStateHandler<BaseState> _stateMachine;

    public ArenaRoot loadedArena;
    public ViewManager viewManager;
    public bool fakePremuim;
    public bool useFakePremuim;

    public LanguageSettings languageSettings;

    public ApplicationSession(Hello.ApplicationStateMachine.ApplicationStateHandler<BaseState> pStateMachine, ViewManager pViewManager)
    {
        _stateMachine = pStateMachine;
        viewManager = pViewManager;
        playerInfo = PlayerInfo.Load();
        store = new Store();
        store.Init(playerInfo);
    }

    public GameSession gameSession
    {
        get;
        set;
    }

    public Tournament tournament
    {
        get;
        set;
    }

    public StateGame stateGame
    {
        get;
        private set;
    }

    public NameIdSerializer opponentId
    {
        get;
        set;
    }

    public bool hasPremium
    {
        get
        {
            // A faked premium flag is honoured only in debug builds. Release builds always ask the
            // store.
            if (Debug.isDebugBuild && useFakePremuim)
                return fakePremuim;

            // Premium means at least one recorded purchase of this product id.
            return store.GetPurchaseCount("se.renvatra.tkd.unlockfull") > 0;
        }
    }

    public string versionString
    {
        get
        {
            // Appends the localized premium phrase, then " (faked)", so the result can read like
            // the trimmed version followed by both suffixes.
            string text = versionStringTrimmed;

            if (hasPremium) {
                text += " " + Globalizer.GetLocalizedPhrase("home.premium");
            }

            if (useFakePremuim) {
                text += " (faked)";
            }

            return text;
        }
    }

    public string versionStringTrimmed
    {
        get
        {
            return VersionUtil.TrimVersion(BuildData.Instance.bundleVersion);
        }
    }

    public PlayerInfo playerInfo
    {
        get;
        private set;
    }

    public Store store
    {
        get;
        private set;
    }

    public TkdGameRunner CreateTkdGameRunner(GameMode gameMode = GameMode.Normal)
    {
        // The mode is stored only when a game session exists. The frame count below is set either
        // way.
        if (gameSession != null) {
            gameSession.mode = gameMode;
        }

        // ARENA_FRAMES is static, so it must be set before the runner is constructed. It stays in
        // force for later runners until the next call changes it.
        switch (gameMode) {
        case GameMode.Tutorial:
            tkd.ArenaSim.ARENA_FRAMES = 8388608;
            break;
        case GameMode.FirstBoot:
            // 30 * 60 gives 1800 frames.
            tkd.ArenaSim.ARENA_FRAMES = 30 * 60;
            break;
        default:
            tkd.ArenaSim.SetDefaultArenaFrames();
            break;
        }

        return new TkdGameRunner();
    }

    public void GotoState(BaseState pState, bool pShowViewLoad = true)
    {
        if (pState != null) {
            // stateGame changes only when a StateGame passes through. Other states leave the
            // previous value in place.
            if (pState is StateGame) {
                stateGame = pState as StateGame;
            }

            // The session must be set before GetDependencies, because a state may build its
            // dependencies from it, as StateBoot does.
            pState.session = this;
            var dependencies = pState.GetDependencies();
            if (NeedsPreloader(dependencies)) {
                _stateMachine.ChangeState(new StateLoad(pState, dependencies, this, pShowViewLoad));
            }
            else {
                _stateMachine.ChangeState(pState);
            }
        }
    }

    /// <summary>
    /// Returns true at the first unloaded dependency, logging its type. An empty list needs no
    /// preloader.
    /// </summary>
    private bool NeedsPreloader(System.Collections.Generic.IList<Hello.Dependency.IDependency> pDependencies)
    {
        for (int i = 0; i < pDependencies.Count; ++i) {
            if (!pDependencies[i].isLoaded) {
                Debug.Log($"{pDependencies[i].GetType().Name} needs loading! ");
                return true;
            }
        }
        return false;
    }
}
