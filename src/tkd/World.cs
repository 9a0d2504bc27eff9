/*
 * Runs a two-player match as a phase machine: Loading, Options, PreGame, Improvise, Countdown,
 * Arena, RoundIdle, Scoreboard and Ended, with Countdown and Improvise reached again for later
 * rounds and replays. Each Step reads one Input2 per player, and most phase changes wait until
 * both players send the same Action byte on the same frame, so every machine fed the same inputs
 * changes phase on the same frame. Timed phases go through Enter, which sets the ArenaState phase
 * length and resets its frame counter; the fight itself is delegated to ArenaSim.StepFight. Player
 * state lives in a pinned array and is reached through pointers, so it can be edited in place by
 * this class and by ArenaSim.
 */
using System;
using System.Collections.Generic;
using tkd.State.Arena;

namespace tkd {
    /// <summary>
    /// The whole state of a match. Step advances it one frame from both players' inputs, the same
    /// on every machine; CopyFrom makes it a copy of another world (Avatars are shared, read-only
    /// data).
    /// </summary>
    public unsafe class World {
        /// <summary>
        /// Selects which branch of Step runs; only Enter changes it.
        /// </summary>
        public SimulationPhase Phase;
        /// <summary>Frames stepped since the world was made.</summary>
        public int Frame;
        /// <summary>
        /// Both entries must be set by other code before Options can end, because StartRound reads
        /// each avatar's stamina configuration.
        /// </summary>
        public Avatar[] Avatars = new Avatar[2];
        /// <summary>The arena chosen in the options (global Arena as a byte), 0xff until one is.</summary>
        public byte ArenaIndex = 0xff;
        /// <summary>The dance the winner picked on the score board, 0xff until one is.</summary>
        public byte Dance = 0xff;
        /// <summary>What happened in the last frame.</summary>
        public readonly List<Event> Events = new List<Event>();

        // Pinned, so the pointers World.Player hands out stay valid.
        readonly tkd.Player[] players = GC.AllocateArray<tkd.Player>(2, true);
        /// <summary>
        /// Per-player selection flags, set by SetOptions; all of them must be set before Options
        /// ends.
        /// </summary>
        readonly tkd.State.Options[] options = new tkd.State.Options[2];
        readonly string[] names = new string[2];
        /// <summary>
        /// Cloned in CopyFrom, so stepping one world never changes another world's arena state.
        /// </summary>
        ArenaState arena = new ArenaState();

        public World() {
            // Set once; every Arena phase uses this length when Countdown ends.
            arena.RoundFrames = ArenaSim.ARENA_FRAMES;
        }

        public ArenaState Arena() { return arena; }
        public tkd.State.Options Options(int index) { return options[index]; }
        public string Name(int index) { return names[index]; }

        /// <summary>
        /// The index must be 0 or 1. CopyFrom writes into this same array rather than replacing it,
        /// so a pointer taken earlier still points at this world's current data after a copy.
        /// </summary>
        public tkd.Player* Player(int index) {
            fixed (tkd.Player* p = &players[index]) {
                return p;
            }
        }

        public void CopyFrom(World other) {
            Phase = other.Phase;
            Frame = other.Frame;
            ArenaIndex = other.ArenaIndex;
            Dance = other.Dance;
            // Array.Copy copies only the references, so both worlds share the same Avatar objects.
            Array.Copy(other.Avatars, Avatars, 2);
            // The player structs are copied into the existing pinned array, keeping handed-out
            // pointers valid.
            Array.Copy(other.players, players, 2);
            Array.Copy(other.options, options, 2);
            Array.Copy(other.names, names, 2);
            // The arena is cloned rather than shared, so each world's clock and round state move
            // on their own.
            arena = other.arena.Clone();
            Events.Clear();
            Events.AddRange(other.Events);
        }

        public void AddEvent(EventType type, int player, int collider = 0) {
            Events.Add(new Event { EventType = type, Player = player, PlayerCollider = collider });
        }

        /// <summary>
        /// True only when both players send the same action; for example, LoadingDone from player 0
        /// alone leaves the phase unchanged.
        /// </summary>
        static bool Both(Input2 p0, Input2 p1, byte action) {
            return p0.Action == action && p1.Action == action;
        }

        public void Step(Input2 p0, Input2 p1) {
            // Events holds only what happened during this frame, because the list is cleared
            // before anything is added.
            Events.Clear();
            Frame++;
            // This is incremented before the switch; a phase entered during this Step starts at
            // PhaseFrame 0, because Enter resets it, and reads 1 after the next Step.
            arena.PhaseFrame++;

            switch (Phase) {
                case SimulationPhase.Loading:
                    if (Both(p0, p1, Action.LoadingDone)) {
                        Enter(SimulationPhase.Options, 0);
                    }
                    break;

                case SimulationPhase.Options:
                    SetOptions(0, p0);
                    SetOptions(1, p1);
                    // The phase ends only when both players send OptionsDone on the same frame,
                    // every option flag is set and both avatars are present; SetOptions has
                    // already run for this frame's inputs.
                    if (Both(p0, p1, Action.OptionsDone) && options[0].AllSelected && options[1].AllSelected
                        && Avatars[0] != null && Avatars[1] != null) {
                        Enter(SimulationPhase.PreGame, 0);
                    }
                    break;

                case SimulationPhase.PreGame:
                    if (Both(p0, p1, Action.PreGameStep)) {
                        // Places the fighters for round 0 before Improvise, so they stand at their
                        // marks during the improvise frames.
                        StartRound(0, false);
                        Enter(SimulationPhase.Improvise, ArenaSim.IMPROVISE_FRAMES);
                    }
                    break;

                case SimulationPhase.Improvise:
                    if (arena.FramesLeft == 0) {
                        Enter(SimulationPhase.Countdown, ArenaSim.COUNTDOWN_FRAMES);
                    }
                    break;

                case SimulationPhase.Countdown:
                    if (arena.FramesLeft == 0) {
                        // The fight lasts RoundFrames, the value set in the constructor.
                        Enter(SimulationPhase.Arena, arena.RoundFrames);
                    }
                    break;

                case SimulationPhase.Arena:
                    // Either player's Pause freezes the fight for that frame.
                    arena.IsPaused = p0.Action == Action.Pause || p1.Action == Action.Pause;
                    if (arena.IsPaused) {
                        // This undoes the increment at the top of Step, so the round clock stands
                        // still while paused; Frame still advances.
                        arena.PhaseFrame--;
                        break;
                    }
                    ArenaSim.StepFight(this, p0, p1);
                    // A golden point round ends at the first score, even if frames are left.
                    if (arena.FramesLeft == 0 || (arena.IsGoldenPoint && arena.Scored)) {
                        Enter(SimulationPhase.RoundIdle, 0);
                    }
                    break;

                case SimulationPhase.RoundIdle:
                    if (Both(p0, p1, Action.NextRound)) {
                        StartRound(arena.Round + 1, false);
                        Enter(SimulationPhase.Countdown, ArenaSim.COUNTDOWN_FRAMES);
                    } else if (Both(p0, p1, Action.EndMatch)) {
                        // When scores are tied and this was not yet a golden point round, the
                        // match continues with a golden point round; a tie after a golden point
                        // round goes to the scoreboard.
                        if (players[0].Score == players[1].Score && !arena.IsGoldenPoint) {
                            StartRound(arena.Round + 1, true);
                            Enter(SimulationPhase.Countdown, ArenaSim.COUNTDOWN_FRAMES);
                        } else {
                            Enter(SimulationPhase.Scoreboard, ArenaSim.SCOREBOARD_FRAMES);
                        }
                    }
                    break;

                case SimulationPhase.Scoreboard:
                case SimulationPhase.Ended:
                    for (int i = 0; i < 2; i++) {
                        byte action = i == 0 ? p0.Action : p1.Action;
                        // Only the player with the higher score can pick a dance, and the action
                        // is mapped to an index from 0 to 2; for example, Action.Dance + 1 sets
                        // Dance to 1. On a tie, neither player can pick, and a later pick replaces
                        // an earlier one.
                        if (action >= Action.Dance && action < Action.Dance + 3 && players[i].Score > players[1 - i].Score) {
                            Dance = (byte)(action - Action.Dance);
                        }
                    }
                    // A replay clears scores and the dance and goes back to Improvise, skipping
                    // Options and PreGame, so names, avatars, powers and arena stay as they were.
                    if (Both(p0, p1, Action.Replay)) {
                        players[0].Score = players[1].Score = 0;
                        Dance = 0xff;
                        StartRound(0, false);
                        Enter(SimulationPhase.Improvise, ArenaSim.IMPROVISE_FRAMES);
                    } else if (Phase == SimulationPhase.Scoreboard && arena.FramesLeft == 0) {
                        Enter(SimulationPhase.Ended, 0);
                    }
                    break;
            }
        }

        /// <summary>
        /// Logs the score when a round or the match ends, then resets the phase clock and clears
        /// any pause. Round is zero-based, so round 0 is logged as "Round 1 over".
        /// </summary>
        void Enter(SimulationPhase phase, int length) {
            if (phase == SimulationPhase.RoundIdle || phase == SimulationPhase.Scoreboard) {
                Log.Write((phase == SimulationPhase.RoundIdle ? "Round " + (arena.Round + 1) + " over: " : "Match over: ") + players[0].Score + " - " + players[1].Score);
            }
            Phase = phase;
            arena.PhaseFrame = 0;
            arena.PhaseLength = length;
            arena.IsPaused = false;
        }

        /// <summary>
        /// Applies one player's option input; a repeated input overwrites the earlier choice,
        /// except for the arena, and other actions are ignored.
        /// </summary>
        void SetOptions(int i, Input2 input) {
            switch (input.Action) {
                case Action.InputName:
                    names[i] = input.Name;
                    options[i].NameSelected = true;
                    break;
                case Action.InputAvatar:
                    players[i].Avatar = input.Avatar;
                    options[i].AvatarSelected = true;
                    break;
                case Action.InputPowers:
                    players[i].Power0 = input.Power0;
                    players[i].Power1 = input.Power1;
                    players[i].Power2 = input.Power2;
                    options[i].PowersSelected = true;
                    break;
                case Action.InputArena:
                    // 0xff confirms without choosing (the LAN client leaves the choice to the host).
                    if (input.Arena != 0xff && ArenaIndex == 0xff) {
                        ArenaIndex = input.Arena;
                    }
                    options[i].ArenaSelected = true;
                    break;
            }
        }

        /// <summary>
        /// Both fighters back at their marks, rested; scores carry over.
        /// </summary>
        void StartRound(int round, bool goldenPoint) {
            // Scores are not touched here; only round number, golden point flag and per-fighter
            // state are reset.
            arena.Round = round;
            arena.IsGoldenPoint = goldenPoint;
            arena.Scored = false;
            for (int i = 0; i < 2; i++) {
                var p = Player(i);
                int max = Avatars[i].staminaConfig.maxAmount;
                // Player 0 faces +1 and player 1 faces -1.
                p->Facing = i == 0 ? 1 : -1;
                // Because x is START_X * -Facing, player 0 starts at -START_X and player 1 at
                // +START_X; y and z are zero.
                p->Position = new Real3 { x = ArenaSim.START_X * -p->Facing };
                p->Stamina = max;
                p->StaminaMax = max;
                p->RestFrames = 0;
                p->FocusCharge = 0;
                // Each fighter starts the round in the idle move, which ArenaSim sets up.
                ArenaSim.StartMove(this, i, MoveType.ST_Idle);
            }
        }
    }
}
