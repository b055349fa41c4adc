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
    Lightning
}
