using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace tkd.State {
    public struct Options {
        public bool ArenaSelected;
        public bool AvatarSelected;
        public bool NameSelected;
        public bool PowersSelected;
    }
}
