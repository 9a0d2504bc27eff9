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
    /// </summary>
    public class Game {
        public const string AvatarName = "AvatarMale01";
        const float StepTime = 1f / ArenaSim.FPS;
        const int MaxStepsPerUpdate = 10;

        readonly GameConfig cfg;
        readonly tkd.GameConfig gameConfig;
        readonly World world = new World();
        readonly AiPlayer ai;
        float time;

        public Action<World> StateConfirmedCallback;

        public Game(GameConfig cfg) {
            this.cfg = cfg;
            gameConfig = new tkd.GameConfig { arenaConfig = new ArenaConfig(world) };
            if (!string.IsNullOrEmpty(cfg.aiConfigFile)) {
                ai = new AiPlayer((ITextResourceRepository)cfg.repository, cfg.aiConfigFile, 1);
            }
        }

        public tkd.GameConfig GameConfig { get { return gameConfig; } }
        public GameConfig.Mode mode { get { return cfg.mode; } }
        public World PredictedState { get { return world; } }
        public World ConfirmedState { get { return world; } }

        public bool IsNetworkedGame { get { return false; } }
        public NetGameStatus NetworkStatus { get { return NetGameStatus.Running; } }
        public NetGameQoS NetworkQoS { get { return NetGameQoS.GOOD; } }
        public bool IsHost { get { return true; } }
        public int LocalPlayerIndex { get { return 0; } }
        public float Ping { get { return 0; } }
        public float AliasedPing { get { return 0; } }
        public int LocalPredictedFrames { get { return 0; } }
        public int RemotePredictedFrames { get { return 0; } }
        public int BytesPerSecondSent { get { return 0; } }
        public UdpSession[] FoundSessions { get { return new UdpSession[0]; } }

        public void ForgetSessions() { }
        public void JoinSession(UdpSession session) { }
        public void Dispose() { }

        /// <summary>
        /// Loads player index's fighter (the computer's mesh for the computer opponent) with its
        /// moves, and puts it into the world.
        /// </summary>
        public Avatar LoadAvatar(int index) {
            var avatar = cfg.repository.LoadAvatarNew(AvatarName, ai != null && index == 1);
            avatar.Load(cfg.repository);
            world.Avatars[index] = avatar;
            return avatar;
        }

        /// <summary>
        /// The local player's input; the other player is the computer opponent (or idle), who
        /// follows the local player's actions.
        /// </summary>
        public void Update(float dt, Input2 localInput) {
            Run(dt, localInput, new Input2 { Action = localInput.Action }, ai != null);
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
                Step(p0, p1);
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
                Step(next, next);
            }
        }

        void Step(Input2 p0, Input2 p1) {
            // The runner loads the fighters before it sends OptionsDone; a game without one loads
            // them here.
            if (world.Phase == SimulationPhase.Options && p0.Action == tkd.Action.OptionsDone && p1.Action == tkd.Action.OptionsDone) {
                for (int i = 0; i < 2; i++) {
                    if (world.Avatars[i] == null && world.Options(i).AllSelected) {
                        LoadAvatar(i);
                    }
                }
            }
            world.Step(p0, p1);
            if (StateConfirmedCallback != null) {
                StateConfirmedCallback(world);
            }
        }
    }
}
