using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace tkd.State.Arena {
    public class ArenaState {
    }
}
