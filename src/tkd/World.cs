using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using tkd.State;
using tkd.State.Arena;

namespace tkd {
    public unsafe class World {
        public ArenaState Arena() { throw new System.NotImplementedException(); }
        public Avatar[] Avatars;
        public Options Options(int index) { throw new System.NotImplementedException(); }
        public Player* Player(int index) { throw new System.NotImplementedException(); }
    }
}
