using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace tkd.State.Arena {
    public struct Event {
        public EventType EventType;
        public int Player;
        public int PlayerCollider;
    }
}
