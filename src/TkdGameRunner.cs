/*
 * Drives a tkd_game.Game from Unity. Setup preloads particle prefabs, installs log writers,
 * chooses network settings and creates the game. The Update overloads then feed it per-frame
 * inputs. During the Loading and Options phases the runner itself builds the inputs that choose
 * names, avatars, powers and arena, and it loads both avatars once all options are done.
 * HandleEvent maps arena events to sounds, particles, camera shake and a short hit freeze. The
 * read-only properties forward straight to the game, so Setup must run first.
 */
using Hello.Dependency;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using UnityEngine;
using tkd_game;

public partial class TkdGameRunner {
    /// <summary>
    /// Static, so it is created once and shared by every runner; each Update sets it active from
    /// consoleObjectActive.
    /// </summary>
    static UnityEngine.GameObject consoleObject;
    static UnityEngine.GameObject pauseObject;
    /// <summary>
    /// Set to true by the UdpKit log writer on any warning or error.
    /// </summary>
    static bool consoleObjectActive = false;
    tkd_game.Game g;
    char[] trimNameChars = new char[] { ' ', '\0' };
    /// <summary>
    /// A static cache of particle prefabs keyed by resource path, filled on the first Setup.
    /// </summary>
    static Dictionary<string, UnityEngine.GameObject> resourcesCache = new Dictionary<string, UnityEngine.GameObject>();

    public tkd.GameConfig gameConfig { get { return g.GameConfig; } }
    public tkd.World predictedState { get { return g.PredictedState; } }
    public tkd.World confirmedState { get { return g.ConfirmedState; } }
    public UdpKit.UdpSession[] foundSessions { get { return g.FoundSessions; } }
    public tkd_game.GameConfig.Mode mode { get { return g.mode; } }
    public bool isNetworked { get { return g.IsNetworkedGame; } }
    public tkd.net2.NetGameStatus networkStatus { get { return g.NetworkStatus; } }
    public tkd.net2.NetGameQoS networkQoS { get { return g.NetworkQoS; } }
    public float ping { get { return g.Ping; } }
    public float aliasedPing { get { return g.AliasedPing; } }
    public bool isHost { get { return g.IsHost; } }
    public int localPlayerIndex { get { return g.LocalPlayerIndex; } }
    public int localPredictedFrames { get { return g.LocalPredictedFrames; } }
    public int remotePredictedFrames { get { return g.RemotePredictedFrames; } }
    public int bytesPerSecondOut { get { return g.BytesPerSecondSent; } }
    
    public void JoinSession(UdpKit.UdpSession s) {
        g.JoinSession(s);
    }

    /// <summary>
    /// Each noise source gets a random x row and moves along y with elapsed real seconds. Its
    /// values therefore change smoothly over time rather than jumping per call.
    /// </summary>
    static UdpKit.UdpNoise CreatePerlinNoise() {
        float x = UnityEngine.Random.value;
		Stopwatch s = Stopwatch.StartNew();
        return () => {
            return UnityEngine.Mathf.PerlinNoise(x, (float)s.Elapsed.TotalSeconds);
        };
    }

    void CacheResource(string name) {
        // Add throws if the name is already cached; Setup only calls this while the cache is
        // empty.
        resourcesCache.Add(name, (UnityEngine.GameObject)UnityEngine.Resources.Load(name));
        // Instantiates a copy far from the arena and destroys it at once, so the prefab has been
        // loaded and instantiated before a match.
        UnityEngine.GameObject.Destroy(UnityEngine.GameObject.Instantiate(resourcesCache[name], new Vector3(65536, 65536, 65536), UnityEngine.Quaternion.identity));
    }

    public void Setup(tkd_game.GameConfig cfg) {
        // The cache is static, so later Setup calls reuse the prefabs loaded by the first one.
        if (resourcesCache.Count == 0) {
            CacheResource("Particles/Move");
            CacheResource("Particles/Block");
            CacheResource("Particles/BlockFail");
            CacheResource("Particles/BlockSuccess");
            CacheResource("Particles/FocusWindup");
            CacheResource("Particles/FocusBlast");
            CacheResource("Particles/Clinch");
            CacheResource("Particles/Hit_Body");
            CacheResource("Particles/Hit_Head");
        }

        // Unity's implicit bool on a GameObject is false once it has been destroyed, so a
        // destroyed object is recreated as well.
        if (!pauseObject) {
            pauseObject = new UnityEngine.GameObject();
            pauseObject.AddComponent<TkdBackgroundStats>();
        }
        if (!consoleObject) {
            consoleObject = new UnityEngine.GameObject();
            consoleObject.SetActive(false);
        }

        TkdNetworkConfig configAsset = null;
        // The network tuning asset is read only in debug builds. Otherwise configAsset stays null
        // and no simulated noise is applied.
        if (UnityEngine.Debug.isDebugBuild) {
            configAsset = (UnityEngine.Resources.Load(typeof(TkdNetworkConfig).Name, typeof(TkdNetworkConfig)) as TkdNetworkConfig);
        }

        tkd.Log.logCallback = (msg) => {
            Console.WriteLine(msg);
        };
        UdpKit.UdpLog.SetWriter((lvl, msg) => {
            // Warnings and errors turn on the console object at the next Update.
            if (lvl == UdpKit.UdpLog.WARN || lvl == UdpKit.UdpLog.ERROR) {
                consoleObjectActive = true;
            }
            Console.WriteLine(msg);
        });

        cfg.repository = new TkdUnityRepository();
        // Local network play needs the multicast lock and a broadcast address. Simulated packet
        // loss and ping come from the debug asset.
        if (cfg.mode == GameConfig.Mode.LocalNetwork) {
            NetUtils.AcquireMulticastLock();
            cfg.broadcastAddress = NetUtils.FindBroadcastAddress();

            if (configAsset) {
                cfg.netCfg = new tkd.net2.NetConfig() {
                    noise = CreatePerlinNoise(),

                    packetLoss = configAsset.packetLoss,
                    pingMean = configAsset.pingMean,
                    pingJitter = configAsset.pingJitter
                };
            }
        }

        // The game is created last, from the completed cfg, and confirmed states are then routed
        // to HandleEvents.
        g = new tkd_game.Game(cfg);
        g.StateConfirmedCallback = HandleEvents;
    }

    public void ForgetSessions() {
        g.ForgetSessions();
    }

    public void Dispose() {
        UnityEngine.Debug.Log("Dispose " + this);

        // Avatar GameObjects are destroyed before the game is disposed, while ConfirmedState can
        // still be read.
        DestroyAvatarGameObjects(g.ConfirmedState.Avatars[0]);
        DestroyAvatarGameObjects(g.ConfirmedState.Avatars[1]);
        
        g.Dispose();
    }

    private void DestroyAvatarGameObjects(tkd.Avatar avatar) {
        // An empty slot, or a userToken of another type, is skipped.
        if (avatar == null) return;
        TkdAvatarNew avatarComponent = avatar.userToken as TkdAvatarNew;
        if (avatarComponent != null) {
            UnityEngine.Object.Destroy(avatarComponent.gameObject);
        }
    }

    public void Update() {
        // Sends an empty input, so the local player takes no action this frame.
        Update(new tkd.Input2());
    }

    public void Update(TkdPlayerOptions local) {
        // Only a running network game gets phase-driven input; any other status updates with zero
        // time and an empty input. In phases other than Loading and Options, this overload does
        // not call g.Update.
        if (g.NetworkStatus == tkd.net2.NetGameStatus.Running) {
            switch (confirmedPhase) {
                case tkd.SimulationPhase.Loading:
                    // Loading needs no player choice, so LoadingDone is sent straight away.
                    g.Update(UnityEngine.Time.deltaTime, new tkd.Input2() {
                        Action = tkd.Action.LoadingDone
                    });
                    break;

                case tkd.SimulationPhase.Options:
                    // Both avatars are loaded before OptionsDone is sent, so they exist when the
                    // match begins.
                    if (AllOptionsDone()) {
                        LoadPlayerAvatar(0);
                        LoadPlayerAvatar(1);
                        g.Update(UnityEngine.Time.deltaTime, new tkd.Input2() {
                            Action = tkd.Action.OptionsDone
                        });
                    } else {
                        // Only the local player's confirmed options and choices are used here.
                        g.Update(UnityEngine.Time.deltaTime, CreateOptionsInput(confirmedState.Options(localPlayerIndex), local));
                    }
                    break;
            }
        } else {
            g.Update(0, new tkd.Input2());
        }
    }

    public void Update(TkdPlayerOptions p0, TkdPlayerOptions p1) {
        // The local two-player variant: both inputs are built here, so both sides go through
        // loading and options in the same frames.
        switch (confirmedPhase) {
            case tkd.SimulationPhase.Loading:
                g.Update(UnityEngine.Time.deltaTime, new tkd.Input2() {
                    Action = tkd.Action.LoadingDone
                }, new tkd.Input2() {
                    Action = tkd.Action.LoadingDone
                });
                break;

            case tkd.SimulationPhase.Options:
                if (AllOptionsDone()) {
                    LoadPlayerAvatar(0);
                    LoadPlayerAvatar(1);
                    g.Update(UnityEngine.Time.deltaTime, new tkd.Input2() {
                        Action = tkd.Action.OptionsDone
                    }, new tkd.Input2() {
                        Action = tkd.Action.OptionsDone
                    });
                } else {
                    g.Update(
                        UnityEngine.Time.deltaTime,
                        CreateOptionsInput(confirmedState.Options(0), p0),
                        CreateOptionsInput(confirmedState.Options(1), p1)
                    );
                }
                break;
        }
    }

    /// <summary>
    /// Fills options one step per call in a fixed order: name, avatar, powers, then arena. For
    /// example, with the name chosen but not the avatar, this returns InputAvatar with
    /// player.Avatar. Once everything is chosen, it returns an input with only default values.
    /// </summary>
    private tkd.Input2 CreateOptionsInput(tkd.State.Options options, TkdPlayerOptions player) {
        var input = new tkd.Input2();

        if (!options.NameSelected) {
            input.Action = tkd.Action.InputName;
            input.Name = player.Name;
        } else if (!options.AvatarSelected) {
            input.Action = tkd.Action.InputAvatar;
            input.Avatar = player.Avatar;
        } else if (!options.PowersSelected) {
            input.Action = tkd.Action.InputPowers;
            // player.Powers must hold at least three entries.
            input.Power0 = player.Powers[0];
            input.Power1 = player.Powers[1];
            input.Power2 = player.Powers[2];
        } else if (!options.ArenaSelected && player.ArenaSet) {
            // The arena is sent only after the player has set one.
            input.Action = tkd.Action.InputArena;
            input.Arena = player.Arena;
        }

        return input;
    }

    /// <summary>
    /// The real-time moment until which the simulation is fed zero elapsed time. OnHit moves it
    /// 0.15 s ahead.
    /// </summary>
    float freezeTime = 0;

    public void Update(tkd.Input2 p0, tkd.Input2 p1) {
        try {
            consoleObject.SetActive(consoleObjectActive);
            
            // Compared with realtimeSinceStartup, which time scale does not affect, so the freeze
            // lasts 0.15 s of real time.
            if (freezeTime > UnityEngine.Time.realtimeSinceStartup) {
                g.Update(0, p0, p1);
            } else {
                g.Update(UnityEngine.Time.deltaTime, p0, p1);
            }
            AfterUpdate();
        } catch (Exception ex) {
            // Exceptions from the game update are logged instead of escaping the frame, and
            // AfterUpdate is skipped for that frame.
            UdpKit.UdpLog.Error(ex.ToString());
        }
    }

    public void Update(tkd.Input2 localInput) {
        try {
            consoleObject.SetActive(consoleObjectActive);
            
            if (freezeTime > UnityEngine.Time.realtimeSinceStartup) {
                g.Update(0, localInput);
            } else {
                g.Update(UnityEngine.Time.deltaTime, localInput);
            }
            AfterUpdate();
        } catch (Exception ex) {
            UdpKit.UdpLog.Error(ex.ToString());
        }
    }

    /// <summary>
    /// Event types not listed here produce no effect.
    /// </summary>
    private void HandleEvent(tkd.World w, tkd.State.Arena.Event ev) {
        switch (ev.EventType) {
            case tkd.State.Arena.EventType.HitHead:
                OnHit(w, ev);
                break;

            // The third argument selects the block effect: 0 for a plain block, -1 for a failed
            // block, and 1 for a successful block with an extra sound.
            case tkd.State.Arena.EventType.HitBlocked:
                OnHitBlocked(w, ev, 0);
                break;

            case tkd.State.Arena.EventType.HitBlockedByBackhoof:
                OnHitBlocked(w, ev, -1);
                break;

            case tkd.State.Arena.EventType.HitBlockedWithTechnique:
                OnHitBlocked(w, ev, 1);
                break;

            case tkd.State.Arena.EventType.AttackHit:
                OnAttackHit(w, ev);
                break;

            case tkd.State.Arena.EventType.AttackBlocked:
                OnAttackBlocked(w, ev);
                break;

            case tkd.State.Arena.EventType.AttackStarted:
                OnAttackStarted(w, ev);
                break;

            case tkd.State.Arena.EventType.AttackTeched:
                OnAttackTeched(w, ev);
                break;

            // A technique start plays the normal attack start effects first, then the technique
            // effect.
            case tkd.State.Arena.EventType.AttackStartedTech:
                OnAttackStarted(w, ev);
                OnAttackStartedTech(w, ev);
                break;

            case tkd.State.Arena.EventType.FocusAttackStarted:
                OnFocusAttackStarted(w, ev);
                break;

            case tkd.State.Arena.EventType.FocusAttacksLanded:
                OnFocusAttacks(w, ev);
                break;

            case tkd.State.Arena.EventType.ClinchStartedAttacker:
                OnClinchStartedAttacker(w, ev);
                break;

            case tkd.State.Arena.EventType.ClinchPushAway:
                OnClinchPushAway(w, ev);
                break;

            case tkd.State.Arena.EventType.ClinchSwing:
                OnClinchSwing(w, ev);
                break;
        }
    }

    private void OnClinchSwing(tkd.World w, tkd.State.Arena.Event ev) {
        AudioInterface.PlaySound("fx_Swing");
    }

    private void OnClinchStartedAttacker(tkd.World w, tkd.State.Arena.Event ev) {
        // Resets the FocusFX audio channel before the clinch particles play.
        AudioInterface.GenericAction("ResetChannel", "FocusFX");
        PlayFxOnPlayer(w, ev, "Particles/Clinch");
    }

    private void OnAttackStartedTech(tkd.World w, tkd.State.Arena.Event ev) {
        PlayFxOnPlayer(w, ev, "Particles/TechAttacker");
    }

    private void OnAttackTeched(tkd.World w, tkd.State.Arena.Event ev) {
    }

    private void OnFocusAttackStarted(tkd.World w, tkd.State.Arena.Event ev) {
        AudioInterface.PlaySound("fx_FocusCharge");
        AudioInterface.PlaySound("fx_FocusActivate");
        PlayFxOnPlayer(w, ev, "Particles/FocusWindup");
    }

    private void OnFocusAttacks(tkd.World w, tkd.State.Arena.Event ev) {
        PlayFxOnPlayer(w, ev, "Particles/FocusBlast");
    }

    private void OnHit(tkd.World w, tkd.State.Arena.Event ev) {
        // Starts a 0.15 s hit freeze. For example, a hit at 10.00 s makes Update feed zero delta
        // until 10.15 s.
        freezeTime = Time.realtimeSinceStartup + 0.15f;

        TkdCamera.Shake(0.5f);

        // Collider 0 gets the body sound and particles; any other collider gets the head ones.
        if (ev.PlayerCollider == 0) {
            AudioInterface.PlaySound("fx_AttackHitLow");
            PlayFxOnCollider(w, ev, "Particles/Hit_Body");
        } else {
            AudioInterface.PlaySound("fx_AttackHitHigh");
            PlayFxOnCollider(w, ev, "Particles/Hit_Head");
        }

        AudioInterface.PlayDefinedSound("VO", "PlayVoice", ev.Player, "vo_{0}Damage", 70);
        AudioInterface.GenericAction("ResetChannel", "FocusFX");
    }

    private void OnHitBlocked(tkd.World w, tkd.State.Arena.Event ev, int fx) {
        switch (fx) {
            case 0:
                AudioInterface.PlaySound("fx_Block");
                PlayFxOnPlayer(w, ev, "Particles/Block");
                break;

            case -1:
                AudioInterface.PlaySound("fx_BlockFail");
                PlayFxOnPlayer(w, ev, "Particles/BlockFail");
                break;

            case 1:
                AudioInterface.PlaySound("fx_Block");
                AudioInterface.PlaySound("fx_BlockSuccess");
                PlayFxOnPlayer(w, ev, "Particles/BlockSuccess");
                break;
        }
    }

    private void OnAttackHit(tkd.World w, tkd.State.Arena.Event ev) {
        // Only the ST_FC_Cloud move gets the focus swing sound, and the FocusFX channel is reset
        // first.
        if (tkd.ArenaSim.GetPlayingMoveType(w, ev.Player) == tkd.MoveType.ST_FC_Cloud) {
            AudioInterface.GenericAction("ResetChannel", "FocusFX");
            AudioInterface.PlaySound("fx_FocusSwing");
        }
    }

    private void OnAttackBlocked(tkd.World w, tkd.State.Arena.Event ev) {
    }

    private void OnAttackStarted(tkd.World w, tkd.State.Arena.Event ev) {
        PlayFxOnPlayer(w, ev, "Particles/Move");
        AudioInterface.PlayDefinedSound("VO", "PlayVoice", ev.Player, "vo_{0}Kick", 40);
        AudioInterface.PlaySound("SwingFX", "fx_Swing");
    }

    private void PulseAvatar(tkd.World w, int p, int pulse, UnityEngine.Color color) {
        // The explicit cast throws if userToken is not a TkdAvatarNew. Every material of the
        // avatar gets the same rim values.
        var avatar = (TkdAvatarNew)w.Avatars[p].userToken;
        foreach (var m in avatar.materials) {
            m.SetFloat("_RimPulse", pulse);
            m.SetColor("_RimColor", color);
        }
    }

    private void Animate(tkd.World w, int p, tkd.MoveType t, int anim, int frame) {
        // Finds the move on the player's avatar and applies the anim at the given index.
        var m = w.Avatars[p].FindMove(t);
        Animate(w, p, m.anims[anim], frame);
    }

    private void Animate(tkd.World w, int p, tkd.Anim a, int frame) {
        var avatar = (TkdAvatarNew)w.Avatars[p].userToken;
        // The frame wraps around the anim length; for example, frame 23 of a 10-frame anim shows
        // frame 3. Frames must be non-negative, because C#'s % keeps the sign.
        TkdAnimUtils.Apply(avatar, a, frame % a.frames.Length);
    }
}
