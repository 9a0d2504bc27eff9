using System;
using tkd;

namespace tkd_ai_player {
    /// <summary>
    /// The computer opponent: each frame of a round it turns what it sees (the distance, the
    /// opponent's move, its own stamina) into a player's input, as its behaviour file says. Its
    /// dice are seeded from the file, so the same match plays out the same way.
    /// </summary>
    public unsafe class AiPlayer {
        /// <summary>Frames between decisions.</summary>
        int reaction;
        /// <summary>Frames into an opponent's attack before it is seen coming.</summary>
        int see;
        /// <summary>Frames before the strike the block goes up (a technique block when within
        /// ArenaSim.TECH_FRAMES); seen later than that, it goes up at once if it still makes a
        /// plain block in time.</summary>
        int guard;
        /// <summary>Percent chances: to attack when in reach (and high rather than low), to block
        /// an attack seen coming, to charge the focus attack, to step in when out of reach, to step
        /// back when low on stamina.</summary>
        int attack, high, block, focus, approach, retreat;
        /// <summary>Stamina kept back: no attack below it.</summary>
        int reserve;
        /// <summary>Frames into a round before the first attack.</summary>
        int firstAttack;
        uint seed = 1;

        readonly int me;
        uint rng;
        int wait;
        int holdFrames;
        Input2 hold;
        bool sawAttack;
        int blockAt = -1;

        public AiPlayer(ITextResourceRepository repository, string behaviourName, int playerIndex) {
            me = playerIndex;
            Parse(repository.LoadText("AI/" + behaviourName));
            rng = seed == 0 ? 1 : seed;
        }

        void Parse(string text) {
            foreach (var rawLine in text.Split('\n')) {
                var line = rawLine.Split('#')[0].Trim();
                if (line.Length == 0) continue;
                int colon = line.IndexOf(':');
                string key = line.Substring(0, colon).Trim();
                int value = int.Parse(line.Substring(colon + 1).Trim(), System.Globalization.CultureInfo.InvariantCulture);
                switch (key) {
                    case "reaction": reaction = value; break;
                    case "see": see = value; break;
                    case "guard": guard = value; break;
                    case "attack": attack = value; break;
                    case "high": high = value; break;
                    case "block": block = value; break;
                    case "focus": focus = value; break;
                    case "approach": approach = value; break;
                    case "retreat": retreat = value; break;
                    case "reserve": reserve = value; break;
                    case "firstAttack": firstAttack = value; break;
                    case "seed": seed = (uint)value; break;
                    default: throw new FormatException("Unknown behaviour setting: " + key);
                }
            }
        }

        bool Roll(int percent) {
            rng ^= rng << 13;
            rng ^= rng >> 17;
            rng ^= rng << 5;
            return rng % 100 < percent;
        }

        static bool IsAttack(MoveType t) {
            return t == MoveType.ST_AT_Low || t == MoveType.ST_AT_High || t == MoveType.ST_FC_Cloud;
        }

        Input2 Hold(Input2 input, int frames) {
            hold = input;
            holdFrames = frames;
            return input;
        }

        public Input2 GetInput(World w) {
            if (w.Phase != SimulationPhase.Arena) {
                holdFrames = 0;
                wait = reaction;
                sawAttack = false;
                blockAt = -1;
                return new Input2();
            }
            var p = w.Player(me);
            var o = w.Player(1 - me);
            var avatar = w.Avatars[me];

            if (!IsAttack(o->Move)) {
                sawAttack = false;
                blockAt = -1;
            } else {
                var strike = w.Avatars[1 - me].FindMove(o->Move);
                if (!sawAttack && o->MoveFrame >= see) {
                    sawAttack = true;
                    // The block is up (guard frames) before the strike, or goes up now if that
                    // still beats the strike by more than a technique block's frames.
                    blockAt = strike.activeStart - 1 - guard;
                    if ((o->MoveFrame > blockAt && strike.activeStart - 1 - o->MoveFrame <= ArenaSim.TECH_FRAMES) || !Roll(block)) {
                        blockAt = -1;
                    }
                }
                if (blockAt >= 0 && o->MoveFrame >= blockAt) {
                    blockAt = -1;
                    return Hold(new Input2 { ButtonBlock = true }, strike.frames - o->MoveFrame);
                }
            }
            if (holdFrames > 0) {
                holdFrames--;
                return hold;
            }
            if (blockAt >= 0 || --wait > 0) {
                return new Input2();
            }
            wait = reaction;

            bool rested = w.Arena().PhaseFrame >= firstAttack && p->Stamina >= reserve;
            bool reachHigh = ArenaSim.InReach(w, me, MoveType.ST_AT_High);
            bool reachLow = ArenaSim.InReach(w, me, MoveType.ST_AT_Low);
            if (rested && ArenaSim.InReach(w, me, MoveType.ST_FC_Cloud)
                && p->Stamina >= avatar.FindMove(MoveType.ST_FC_Cloud).staminaCost && Roll(focus)) {
                return Hold(new Input2 { ButtonPower = true }, ArenaSim.FOCUS_CHARGE_FRAMES);
            }
            if (rested && (reachHigh || reachLow) && Roll(attack)) {
                bool aimHigh = reachHigh && (!reachLow || Roll(high));
                return Hold(new Input2 { ButtonHigh = aimHigh, ButtonLow = !aimHigh }, 1);
            }
            if (!reachHigh && !reachLow && Roll(approach)) {
                return Hold(new Input2 { ButtonForward = true }, avatar.FindMove(MoveType.ST_MV_Forward).frames - 1);
            }
            if (ArenaSim.IsStaminaLow(w, me) && Roll(retreat)) {
                return Hold(new Input2 { ButtonBackward = true }, avatar.FindMove(MoveType.ST_MV_Backward).frames - 1);
            }
            return new Input2();
        }
    }
}
