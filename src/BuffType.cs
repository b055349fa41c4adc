/// <summary>
/// Buff kinds with fixed numeric values starting at 1. The explicit values keep each kind's integer
/// stable if entries are added or reordered. The suffixes mark sums, factors, modifiers or an
/// activation flag.
/// </summary>
public enum BuffType {
    SpeedFactor = 1,
    DamageFactorSum = 2,
    NoCostChanceSum = 3,
    VulnerabilitySum = 4,
    MeleeDamageFactorSum = 5,
    RangedDamageFactorSum = 6,
    ReloadTimeDecreaseSum = 7,
    InvincibilityActivationFlag = 8,
    CritFactor = 9,
    AttackSpeedFactor = 10,
    BlockChanceSum = 11,
    PerceptionSum = 12,
    HealEffectivenessSum = 13,
    AbsoluteMaxHealth = 14,
    FireDamageModifier = 15,
    DamageReduceFactor = 16,
    PoisonDamageModifier = 17,
    MeleeSpeedFactor = 18,
    RangedSpeedFactor = 19

}
