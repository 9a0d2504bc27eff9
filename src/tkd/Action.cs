using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace tkd {
    public static class Action {
        public const byte InputArena = 0;
        public const byte InputAvatar = 0;
        public const byte InputName = 0;
        public const byte InputPowers = 0;
        public const byte LoadingDone = 0;
        public const byte OptionsDone = 0;
    }
}
