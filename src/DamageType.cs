/// <summary>
/// Damage categories, from normal and elemental to special cases like starvation.
/// </summary>
public enum DamageType {
    Normal,
    Poison,
    Fire,
    Starvation,
    Unblockable,
    MissedBus,
    Explosive,
    Ice,
    Lightning,

    // Other names of Normal: plain hits (dodgeable, an enemy's direct attack).
    Kinetic = Normal,
    DIRECT = Normal
}
