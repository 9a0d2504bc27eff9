/*
 * Kinds of event that World.AddEvent records together with a player and a collider index;
 * World.Step clears the list at the start of every frame.
 */
namespace tkd.State.Arena {
    public enum EventType {
        AttackStarted,
        AttackStartedTech,
        AttackHit,
        AttackBlocked,
        AttackTeched,
        HitHead,
        HitBlocked,
        HitBlockedByBackhoof,
        HitBlockedWithTechnique,
        FocusAttackStarted,
        FocusAttacksLanded,
        ClinchStartedAttacker,
        ClinchSwing,
        ClinchPushAway
    }
}
