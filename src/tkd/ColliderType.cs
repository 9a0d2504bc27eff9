/*
 * ArenaSim spaces fighters by Body colliders and scores strikes on Hurtbox ones.
 */
namespace tkd {
    public enum ColliderType {
        Body, Hitbox, Hurtbox
    }
}
