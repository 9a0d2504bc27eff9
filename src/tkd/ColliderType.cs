using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace tkd {
    public enum ColliderType {
        Body, Hitbox, Hurtbox
    }
}
