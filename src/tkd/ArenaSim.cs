/*
 * Steps a two-player fight one frame at a time on World state reached through unsafe player
 * pointers. In StepFight each player's input first continues or starts a move and moves the
 * player. UpdateBodies then clamps both to the mat, starts or ends a clinch and separates them.
 * Both players' hits are found before either is applied, and stamina regenerates last. Moves come
 * from each avatar's table by MoveType, and every outcome is reported as a World event.
 */
using tkd.State.Arena;

namespace tkd {
    /// <summary>
    /// The rules of the fight: moves from the buttons, stamina, the clinch, hits and blocks.
    /// Positions are in metres along the mat.
    /// </summary>
    public static unsafe class ArenaSim {
        public const int FPS = 60;
        /// <summary>
        /// 3600 frames, one minute.
        /// </summary>
        public const int DEFAULT_ARENA_FRAMES = 60 * FPS;
        public const int IMPROVISE_FRAMES = FPS;
        /// <summary>
        /// 180 frames, three seconds.
        /// </summary>
        public const int COUNTDOWN_FRAMES = 3 * FPS;
        /// <summary>
        /// 120 frames, two seconds.
        /// </summary>
        public const int SCOREBOARD_FRAMES = 2 * FPS;

        /// <summary>
        /// Ratio truncates, so this is raw 52428, about 0.79999.
        /// </summary>
        public static readonly Real START_X = Real.Ratio(80, 100);
        /// <summary>
        /// Positions are clamped to the range -3 to 3.
        /// </summary>
        public static readonly Real MAT_HALF_WIDTH = Real.FromInt(3);
        /// <summary>Closer than this, a step forward starts a clinch.</summary>
        public static readonly Real CLINCH_DISTANCE = Real.Ratio(60, 100);
        /// <summary>
        /// Hurtbox index 0 scores BODY_POINTS, and any higher index scores HEAD_POINTS.
        /// </summary>
        public const int BODY_POINTS = 1;
        public const int HEAD_POINTS = 3;
        /// <summary>A block raised this few frames before the hit is a technique block.</summary>
        public const int TECH_FRAMES = 3;
        /// <summary>Frames the power button is held to start the focus attack.</summary>
        public const int FOCUS_CHARGE_FRAMES = 30;

        /// <summary>Length of a round in frames, read when a world is made.</summary>
        public static int ARENA_FRAMES = DEFAULT_ARENA_FRAMES;

        /// <summary>
        /// Restores the one-minute round after ARENA_FRAMES has been changed.
        /// </summary>
        public static void SetDefaultArenaFrames() {
            ARENA_FRAMES = DEFAULT_ARENA_FRAMES;
        }

        public static MoveType GetPlayingMoveType(World w, int player) {
            // The move being played, whether or not it has finished.
            return w.Player(player)->Move;
        }

        public static bool IsStaminaLow(World w, int player) {
            var avatar = w.Avatars[player];
            // False when no avatar is set for the player. Example: with lowAmount 20, stamina 19
            // is low and 20 is not.
            return avatar != null && w.Player(player)->Stamina < avatar.staminaConfig.lowAmount;
        }

        public static void StartMove(World w, int i, MoveType type) {
            var p = w.Player(i);
            // Resetting the frame, hit flag and clinch swing makes every move start fresh, even
            // when the same move is started again.
            p->Move = type;
            p->MoveFrame = 0;
            p->MoveHit = false;
            p->ClinchSwung = false;
        }

        /// <summary>
        /// Starts the move only if its cost can be paid, otherwise nothing changes. Example:
        /// stamina 10 with cost 12 fails; cost 4 leaves 6 and restarts the rest delay. A free move
        /// leaves RestFrames alone, so it does not delay regeneration.
        /// </summary>
        static bool Spend(World w, int i, MoveType type) {
            var p = w.Player(i);
            int cost = w.Avatars[i].FindMove(type).staminaCost;
            if (p->Stamina < cost) {
                return false;
            }
            p->Stamina -= cost;
            if (cost > 0) {
                p->RestFrames = 0;
            }
            StartMove(w, i, type);
            return true;
        }

        public static void StepFight(World w, Input2 p0, Input2 p1) {
            // Player 0 is updated first, and StartFromButtons reads the other player's move.
            // Player 1 therefore sees player 0's move from this frame, while player 0 sees player
            // 1's from the last.
            UpdatePlayer(w, 0, p0);
            UpdatePlayer(w, 1, p1);
            UpdateBodies(w);
            // Both hits are found before either is applied, because applying one would change the
            // other player's move, and the other hit would then read that changed move.
            int hit0 = FindHit(w, 0), hit1 = FindHit(w, 1);
            if (hit0 >= 0) ApplyHit(w, 0, hit0);
            if (hit1 >= 0) ApplyHit(w, 1, hit1);
            // Runs after the hits, so a rest delay reset by a block this frame takes effect at
            // once.
            Regen(w, 0);
            Regen(w, 1);
        }

        static void UpdatePlayer(World w, int i, Input2 input) {
            var p = w.Player(i);
            var move = w.Avatars[i].FindMove(p->Move);
            // Counted before the busy check. A 10-frame move is busy while MoveFrame is 1 to 9 and
            // can be replaced on the update where it reaches 10.
            p->MoveFrame++;

            bool busy;
            switch (p->Move) {
                case MoveType.ST_Idle: busy = false; break;
                // A block lasts only while its button is held, and idle is always free to start
                // another move.
                case MoveType.ST_BL_Block: busy = input.ButtonBlock; break;
                case MoveType.ST_CL_Clinch:
                    busy = true;
                    // Only one swing per clinch, since ClinchSwung is cleared only when a new move
                    // starts.
                    if ((input.ButtonHigh || input.ButtonLow) && !p->ClinchSwung) {
                        p->ClinchSwung = true;
                        w.AddEvent(EventType.ClinchSwing, i);
                    }
                    break;
                // Any other move (an attack, a step, a stun or a hit) runs its full frame count
                // before input is read again.
                default: busy = p->MoveFrame < move.frames; break;
            }
            if (!busy) {
                // If no new move starts, a finished move falls back to idle. Idle is not
                // restarted, so its MoveFrame keeps counting.
                if (!StartFromButtons(w, i, input) && p->Move != MoveType.ST_Idle) {
                    StartMove(w, i, MoveType.ST_Idle);
                }
            }
            // Releasing power at any time, even while busy, loses the focus charge.
            if (!input.ButtonPower) {
                p->FocusCharge = 0;
            }

            // Looked up again because the move may have just changed, so a move started this frame
            // already moves the player. Example: speed 0.05 with Facing -1 moves x by -0.05.
            move = w.Avatars[i].FindMove(p->Move);
            p->Position.x += move.speed * p->Facing;
        }

        static bool StartFromButtons(World w, int i, Input2 input) {
            var p = w.Player(i);
            var other = w.Player(1 - i);
            // Buttons are tried in the order block, power, attack, forward, backward. Only the
            // first one held is tried, so a block that cannot be paid does not fall through to an
            // attack.
            if (input.ButtonBlock) {
                // Holding block while already blocking continues the block without paying again.
                return p->Move == MoveType.ST_BL_Block || Spend(w, i, MoveType.ST_BL_Block);
            }
            if (input.ButtonPower) {
                // Without enough stamina for the focus move, the charge neither grows nor resets.
                if (p->Stamina < w.Avatars[i].FindMove(MoveType.ST_FC_Cloud).staminaCost) {
                    return false;
                }
                // Each free frame with power held adds one. Example: a charge of 29 becomes 30,
                // which is not below 30, so the focus attack starts.
                if (++p->FocusCharge < FOCUS_CHARGE_FRAMES) {
                    return false;
                }
                p->FocusCharge = 0;
                // The stamina test above is the same one Spend makes, so the move always starts
                // here.
                Spend(w, i, MoveType.ST_FC_Cloud);
                w.AddEvent(EventType.FocusAttackStarted, i);
                return true;
            }
            if (input.ButtonHigh || input.ButtonLow) {
                // High wins when both attack buttons are held.
                if (!Spend(w, i, input.ButtonHigh ? MoveType.ST_AT_High : MoveType.ST_AT_Low)) {
                    return false;
                }
                // Striking an opponent stunned by a technique block or a broken guard.
                w.AddEvent(other->Move == MoveType.ST_HT_Stun ? EventType.AttackStartedTech : EventType.AttackStarted, i);
                return true;
            }
            if (input.ButtonForward) {
                return Spend(w, i, MoveType.ST_MV_Forward);
            }
            if (input.ButtonBackward) {
                return Spend(w, i, MoveType.ST_MV_Backward);
            }
            // With no button held this returns false, letting a finished move fall back to idle.
            return false;
        }

        /// <summary>
        /// Keeps the fighters on the mat and apart; a step into the opponent starts a clinch, which
        /// ends with both pushed a step back.
        /// </summary>
        static void UpdateBodies(World w) {
            var a = w.Player(0);
            var b = w.Player(1);
            var arena = w.Arena();

            // Only player 0's clinch frames are checked. A clinch is always started for both
            // players together.
            if (a->Move == MoveType.ST_CL_Clinch && a->MoveFrame >= w.Avatars[0].FindMove(MoveType.ST_CL_Clinch).frames) {
                StartMove(w, 0, MoveType.ST_MV_Backward);
                StartMove(w, 1, MoveType.ST_MV_Backward);
                // The push-away event names the ClinchAttacker stored when the clinch began.
                w.AddEvent(EventType.ClinchPushAway, arena.ClinchAttacker);
            }

            for (int i = 0; i < 2; i++) {
                var p = w.Player(i);
                // Clamped before the gap is measured, so the gap uses on-mat positions.
                p->Position.x = Real.Max(-MAT_HALF_WIDTH, Real.Min(MAT_HALF_WIDTH, p->Position.x));
            }

            // Measured along player 0's facing. It is positive while player 1 is in front of
            // player 0 and negative if they have crossed.
            Real gap = (b->Position.x - a->Position.x) * a->Facing;
            if (gap < CLINCH_DISTANCE && a->Move != MoveType.ST_CL_Clinch) {
                // A clinch starts only when someone is stepping forward. Player 0 is taken as the
                // attacker when both step.
                int attacker = a->Move == MoveType.ST_MV_Forward ? 0 : b->Move == MoveType.ST_MV_Forward ? 1 : -1;
                if (attacker >= 0) {
                    arena.ClinchAttacker = attacker;
                    StartMove(w, 0, MoveType.ST_CL_Clinch);
                    StartMove(w, 1, MoveType.ST_CL_Clinch);
                    w.AddEvent(EventType.ClinchStartedAttacker, attacker);
                }
            }

            Real min = MinGap(w);
            if (gap < min) {
                // With opposite facings, each player is pushed back by half the overlap. Example:
                // a minimum of 0.5 and a gap of 0.3 move each player 0.1 away.
                Real push = (min - gap) / 2;
                a->Position.x -= push * a->Facing;
                b->Position.x -= push * b->Facing;
            }
        }

        /// <summary>
        /// Sums x plus width of every Body collider of both avatars, giving the closest the two may
        /// stand. Example: one body each with x 0.1 and width 0.15 gives 0.5.
        /// </summary>
        static Real MinGap(World w) {
            Real gap = Real.Zero;
            for (int i = 0; i < 2; i++) {
                foreach (var c in w.Avatars[i].colliders) {
                    if (c.type == ColliderType.Body) gap += c.rect.x + c.rect.width;
                }
            }
            return gap;
        }

        /// <summary>
        /// Whether a move of this type started now would reach the opponent (used by the computer
        /// opponent).
        /// </summary>
        public static bool InReach(World w, int attacker, MoveType type) {
            var move = w.Avatars[attacker].FindMove(type);
            // Tests current positions only, ignoring the move's active frames and whether it has
            // already hit.
            return Strikes(w, attacker, move) >= 0;
        }

        /// <summary>
        /// The opponent's hurtbox a striking attack of player i touches this frame (the head before
        /// the body), or -1.
        /// </summary>
        static int FindHit(World w, int i) {
            var p = w.Player(i);
            var move = w.Avatars[i].FindMove(p->Move);
            // Only an attack inside its active window, from activeStart up to but not including
            // activeEnd, that has not yet landed can hit, so each move hits at most once.
            if (!move.IsAttack || p->MoveHit || p->MoveFrame < move.activeStart || p->MoveFrame >= move.activeEnd) {
                return -1;
            }
            return Strikes(w, i, move);
        }

        static int Strikes(World w, int i, Move move) {
            var p = w.Player(i);
            var d = w.Player(1 - i);
            var hurt = w.Avatars[1 - i].colliders;
            int found = -1;
            foreach (var hit in move.colliders) {
                Real hx0, hx1, dx0, dx1;
                // hx0 and hx1 are compared as the two ends of this strike collider's span along x.
                hit.rect.GetWorldX(p->Position.x, p->Flip, out hx0, out hx1);
                int index = 0;
                foreach (var c in hurt) {
                    if (c.type != ColliderType.Hurtbox) continue;
                    c.rect.GetWorldX(d->Position.x, d->Flip, out dx0, out dx1);
                    // x overlap uses positions and flip; y overlap uses the collider rects alone.
                    // Strict comparisons mean touching edges do not count. The highest hurtbox
                    // index touched by any strike collider wins.
                    if (hx0 < dx1 && dx0 < hx1 && hit.rect.y < c.rect.y + c.rect.height && c.rect.y < hit.rect.y + hit.rect.height && index > found) {
                        found = index;
                    }
                    // Counts only hurtboxes, so the index matches the number scored in ApplyHit.
                    index++;
                }
            }
            return found;
        }

        static void ApplyHit(World w, int i, int collider) {
            var a = w.Player(i);
            var d = w.Player(1 - i);
            int defender = 1 - i;
            var stamina = w.Avatars[defender].staminaConfig;
            bool focus = a->Move == MoveType.ST_FC_Cloud;
            // Marked as landed before the outcome is known, so a hit into a clinch or a block also
            // uses up the move.
            a->MoveHit = true;

            // A clinched defender takes no effect at all.
            if (d->Move == MoveType.ST_CL_Clinch) {
                return;
            }
            if (d->Move == MoveType.ST_BL_Block) {
                // A focus attack always breaks a block, as does an attack on a defender without
                // stamina for blockCost.
                if (focus || d->Stamina < stamina.blockCost) {
                    // The guard breaks: no point, but the defender is left stunned.
                    w.AddEvent(EventType.HitBlockedByBackhoof, defender);
                    w.AddEvent(EventType.AttackBlocked, i);
                    StartMove(w, defender, MoveType.ST_HT_Stun);
                } else if (d->MoveFrame <= TECH_FRAMES) {
                    w.AddEvent(EventType.HitBlockedWithTechnique, defender);
                    w.AddEvent(EventType.AttackTeched, i);
                    StartMove(w, i, MoveType.ST_HT_Stun);
                } else {
                    w.AddEvent(EventType.HitBlocked, defender);
                    w.AddEvent(EventType.AttackBlocked, i);
                    // A plain block costs stamina and restarts the defender's rest delay.
                    d->Stamina -= stamina.blockCost;
                    d->RestFrames = 0;
                }
                return;
            }

            // Example: hurtbox 0 adds 1, and hurtbox 1 or higher adds 3.
            a->Score += collider == 0 ? BODY_POINTS : HEAD_POINTS;
            w.Arena().Scored = true;
            w.AddEvent(EventType.AttackHit, i);
            if (focus) {
                w.AddEvent(EventType.FocusAttacksLanded, i);
            }
            // Raised for every landed hit, body ones included, with the hurtbox index as its data.
            w.AddEvent(EventType.HitHead, defender, collider);
            // Each hit lowers maximum stamina but never below lowAmount, and current stamina is
            // cut to the new maximum. Example: max 100 with loss 10 and low 20 becomes 90; max 25
            // becomes 20.
            d->StaminaMax = System.Math.Max(stamina.lowAmount, d->StaminaMax - stamina.maxLossOnHit);
            d->Stamina = System.Math.Min(d->Stamina, d->StaminaMax);
            d->FocusCharge = 0;
            // The hit reaction replaces whatever the defender was doing.
            StartMove(w, defender, MoveType.ST_HT_Hit);
        }

        static void Regen(World w, int i) {
            var p = w.Player(i);
            var cfg = w.Avatars[i].staminaConfig;
            // After a spend or a block, regenDelay frames pass first. Then stamina rises by
            // regenAmount on each world frame divisible by regenInterval, up to StaminaMax.
            // Example: delay 30, interval 10, amount 2 gives nothing for 30 frames, then +2 every
            // tenth frame. An interval of 0 throws.
            if (p->RestFrames < cfg.regenDelay) {
                p->RestFrames++;
            } else if (w.Frame % cfg.regenInterval == 0) {
                p->Stamina = System.Math.Min(p->StaminaMax, p->Stamina + cfg.regenAmount);
            }
        }
    }
}
