using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace tkd.State.Arena {
    public enum EventType {
        AttackBlocked, AttackHit, AttackStarted, AttackStartedTech, AttackTeched, ClinchPushAway, ClinchStartedAttacker, ClinchSwing, FocusAttackStarted, FocusAttacksLanded, HitBlocked, HitBlockedByBackhoof, HitBlockedWithTechnique, HitHead
    }
}
