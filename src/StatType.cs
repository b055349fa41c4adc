/// <summary>
/// Character stats. Health is 0 implicitly, 1 is unused, and the others run from 2 to 5.
/// </summary>
public enum StatType {
    Health,
    Strength = 2,
    Perception = 3,
    Luck = 4,
    Agility = 5,

    // Used only as buff ids on a BuffAccounting: the values of their BuffType kinds.
    AllDamage = (int)BuffType.DamageFactorSum,
    IMMORTAL = (int)BuffType.InvincibilityActivationFlag
}
