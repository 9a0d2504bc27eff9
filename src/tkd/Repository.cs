using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace tkd {
    public abstract class Repository {
        public abstract Anim LoadAnim(string name);
        public abstract Avatar LoadAvatarNew(string name, bool isAiPlayer = false);
        public abstract Move LoadMove(string name);
        public abstract string LoadText(string path);
    }
}
