using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace tkd {
    public static class ArenaSim {
        public static int ARENA_FRAMES;
        public static MoveType GetPlayingMoveType(World w, int player) { throw new System.NotImplementedException(); }
        public static bool IsStaminaLow(World w, int player) { throw new System.NotImplementedException(); }
        public static void SetDefaultArenaFrames() { }
    }
}
