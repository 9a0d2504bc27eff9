using System;
using tkd;
using tkd.net2;
using tkd_ai_player;
using UdpKit;

namespace tkd_game {
    /// <summary>
    /// A match. Update turns the frame time into fixed 60 Hz steps of the world, each from both
    /// players' inputs, and hands every stepped world to StateConfirmedCallback. In a local game
    /// the predicted and the confirmed world are the same.
    /// A LAN game (Mode.LocalNetwork) starts in Connecting, finding and announcing sessions, and
    /// is Connected once it joins or is joined; its next Update starts the match (Running, from
    /// Loading) on both games. The confirmed world steps a frame once both players' inputs for it
    /// are in; the predicted world is the confirmed one stepped on through this game's later
    /// inputs, guessing that the peer still does what it did last.
    /// </summary>
    public class Game {
        public const string AvatarName = "AvatarMale01";
        const float StepTime = 1f / ArenaSim.FPS;
        const int MaxStepsPerUpdate = 10;
        /// <summary>How far this game's inputs may run ahead of the confirmed world.</summary>
        const int MaxPredictedFrames = 8;

        readonly GameConfig cfg;
        readonly tkd.GameConfig gameConfig;
        readonly World world = new World();
        readonly AiPlayer ai;
        readonly World predicted;
        readonly NetLink link;
        int confirmedFrames;
        float time;

        public Action<World> StateConfirmedCallback;

        public Game(GameConfig cfg) {
            this.cfg = cfg;
            gameConfig = new tkd.GameConfig { arenaConfig = new ArenaConfig(world) };
            if (!string.IsNullOrEmpty(cfg.aiConfigFile)) {
                ai = new AiPlayer((ITextResourceRepository)cfg.repository, cfg.aiConfigFile, 1);
            }
            predicted = world;
            if (cfg.mode == tkd_game.GameConfig.Mode.LocalNetwork) {
                predicted = new World();
                world.Phase = predicted.Phase = SimulationPhase.Connecting;
                string userData = tkd.Version.AssemblyVersion + "##" + tkd.Version.BundleVersion + "##" + cfg.hasPremium;
                link = new NetLink(cfg.deviceName, userData, cfg.broadcastAddress, cfg.netCfg);
            }
        }

        public tkd.GameConfig GameConfig { get { return gameConfig; } }
        public GameConfig.Mode mode { get { return cfg.mode; } }
        public World PredictedState { get { return predicted; } }
        public World ConfirmedState { get { return world; } }

        public bool IsNetworkedGame { get { return link != null; } }
        public NetGameStatus NetworkStatus { get { return link == null ? NetGameStatus.Running : link.Status; } }
        public NetGameQoS NetworkQoS { get { return link == null ? NetGameQoS.GOOD : link.QoS; } }
        /// <summary>The joined game hosts and plays player 0.</summary>
        public bool IsHost { get { return link == null || link.IsHost; } }
        public int LocalPlayerIndex { get { return IsHost ? 0 : 1; } }
        /// <summary>Round trip in milliseconds.</summary>
        public float Ping { get { return link == null ? 0 : link.Ping; } }
        /// <summary>The round trip as the 60 Hz steps see it: whole frames, in milliseconds.</summary>
        public float AliasedPing { get { return (float)Math.Ceiling(Ping / (StepTime * 1000f)) * StepTime * 1000f; } }
        /// <summary>This game's frames beyond the confirmed world.</summary>
        public int LocalPredictedFrames { get { return link == null ? 0 : link.Local.Count - confirmedFrames; } }
        /// <summary>The peer's frames beyond what it has of this game's inputs.</summary>
        public int RemotePredictedFrames { get { return link == null ? 0 : Math.Max(0, link.Remote.Count - link.PeerAck); } }
        public int BytesPerSecondSent { get { return link == null ? 0 : link.BytesPerSecondSent; } }
        public UdpSession[] FoundSessions { get { return link == null ? new UdpSession[0] : link.Sessions; } }

        public void ForgetSessions() {
            if (link != null) {
                link.ForgetSessions();
            }
        }

        public void JoinSession(UdpSession session) {
            if (link != null) {
                link.Join(session);
            }
        }

        public void Dispose() {
            if (link != null) {
                link.Dispose();
            }
        }

        /// <summary>
        /// Loads player index's fighter (the computer's mesh for the computer opponent) with its
        /// moves, and puts it into the world.
        /// </summary>
        public Avatar LoadAvatar(int index) {
            var avatar = cfg.repository.LoadAvatarNew(AvatarName, ai != null && index == 1);
            avatar.Load(cfg.repository);
            world.Avatars[index] = avatar;
            predicted.Avatars[index] = avatar;
            return avatar;
        }

        /// <summary>
        /// The local player's input; the other player is the computer opponent (or idle), who
        /// follows the local player's actions.
        /// </summary>
        public void Update(float dt, Input2 localInput) {
            if (link != null) {
                RunNetworked(dt, localInput);
            } else {
                Run(dt, localInput, new Input2 { Action = localInput.Action }, ai != null);
            }
        }

        public void Update(float dt, Input2 p0, Input2 p1) {
            Run(dt, p0, p1, false);
        }

        void Run(float dt, Input2 p0, Input2 p1, bool computerPlaysOne) {
            time += dt;
            for (int steps = 0; time >= StepTime * 0.95f && steps < MaxStepsPerUpdate; steps++) {
                time -= StepTime;
                if (computerPlaysOne) {
                    p1 = ai.GetInput(world);
                    p1.Action = p0.Action;
                }
                Step(world, p0, p1, true);
            }
            if (time > StepTime) {
                time = 0;
            }
            if (cfg.mode == tkd_game.GameConfig.Mode.Test) {
                PlayThroughUndrivenPhases();
            }
        }

        /// <summary>
        /// The local test scene (TkdDevSplitScreen) drives only Lobby, SelectCharacters,
        /// LoadingToBattle, InGame and GameOver; in its game the phases between play through at once.
        /// </summary>
        void PlayThroughUndrivenPhases() {
            while (world.Phase == SimulationPhase.Improvise || world.Phase == SimulationPhase.Countdown || world.Phase == SimulationPhase.RoundIdle) {
                var next = new Input2();
                if (world.Phase == SimulationPhase.RoundIdle) {
                    next.Action = world.Arena().Round >= 2 ? tkd.Action.EndMatch : tkd.Action.NextRound;
                }
                Step(world, next, next, true);
            }
        }

        /// <summary>
        /// Takes what arrived, adds this game's input for each due step (while it is not too far
        /// ahead), steps the confirmed world through every frame both inputs are in for, predicts
        /// on from there and sends.
        /// </summary>
        void RunNetworked(float dt, Input2 localInput) {
            link.Receive();
            if (world.Phase == SimulationPhase.Connecting && link.IsConnected) {
                world.Phase = predicted.Phase = SimulationPhase.Connected;
            } else if (world.Phase == SimulationPhase.Connected && link.Status == NetGameStatus.CONNECTED) {
                world.Phase = predicted.Phase = SimulationPhase.Loading;
                link.Status = NetGameStatus.Running;
            } else if (link.Status == NetGameStatus.Running) {
                time += dt;
                for (int steps = 0; time >= StepTime * 0.95f && steps < MaxStepsPerUpdate; steps++) {
                    time -= StepTime;
                    if (link.Local.Count - confirmedFrames < MaxPredictedFrames) {
                        link.Local.Add(localInput);
                    }
                }
                if (time > StepTime) {
                    time = 0;
                }
                for (; confirmedFrames < link.Local.Count && confirmedFrames < link.Remote.Count; confirmedFrames++) {
                    StepBoth(world, link.Local[confirmedFrames], link.Remote[confirmedFrames], true);
                }
                // The prediction is stepped again next time: only the confirmed world logs.
                var log = Log.logCallback;
                Log.logCallback = null;
                predicted.CopyFrom(world);
                var guess = link.Remote.Count > 0 ? link.Remote[link.Remote.Count - 1] : new Input2();
                for (int f = confirmedFrames; f < link.Local.Count; f++) {
                    StepBoth(predicted, link.Local[f], guess, false);
                }
                Log.logCallback = log;
            }
            link.Send();
        }

        void StepBoth(World w, Input2 local, Input2 remote, bool confirmed) {
            if (link.IsHost) {
                Step(w, local, remote, confirmed);
            } else {
                Step(w, remote, local, confirmed);
            }
        }

        void Step(World w, Input2 p0, Input2 p1, bool confirmed) {
            // The runner loads the fighters before it sends OptionsDone; a game without one loads
            // them here.
            if (w.Phase == SimulationPhase.Options && p0.Action == tkd.Action.OptionsDone && p1.Action == tkd.Action.OptionsDone) {
                for (int i = 0; i < 2; i++) {
                    if (w.Avatars[i] == null && w.Options(i).AllSelected) {
                        LoadAvatar(i);
                    }
                }
            }
            w.Step(p0, p1);
            if (confirmed && StateConfirmedCallback != null) {
                StateConfirmedCallback(w);
            }
        }
    }
}
