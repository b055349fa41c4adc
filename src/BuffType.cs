/// <summary>
/// Buff kinds with fixed numeric values starting at 1. The explicit values keep each kind's integer
/// stable if entries are added or reordered. The suffixes mark sums, factors, modifiers or an
/// activation flag. The ids of the weapon's accounting are in WeaponBuffs.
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
    RangedSpeedFactor = 19,

    // Other names the code uses for the kinds above; each has the value of the kind it is read as.
    UpgradeCosts = 0, // the upgrade-cost provider's own accounting; ReduceUpgradePrices writes 0 there
    Speed = SpeedFactor,
    MovementSpeedPercentModifier = SpeedFactor,
    KnockBackFactor = SpeedFactor, // StopOnDamage: 0 stops the survivor
    DisableSlow = SpeedFactor, // freeze: 0 stops the enemy
    Damage = DamageFactorSum,
    DamageFactor = DamageFactorSum,
    WeaponDamage = DamageFactorSum,
    AdditiveDamagePercentage = DamageFactorSum,
    DroneDamage = DamageFactorSum,
    DamageTakenFactor = VulnerabilitySum,
    BonusRecievedDamagePercentage = VulnerabilitySum,
    DamageRecieveMuliplier = VulnerabilitySum,
    MeleeDamageModifier = MeleeDamageFactorSum,
    RangedDamageModifier = RangedDamageFactorSum,
    Invincible = InvincibilityActivationFlag,
    Untargetable = InvincibilityActivationFlag,
    MeleeStats = InvincibilityActivationFlag, // tutorial: FirstDayTutorial adds it, SecondDayTutorial removes 8
    CRIT = CritFactor,
    AttackSpeed = AttackSpeedFactor,
    Dodge = BlockChanceSum,
    DodgeChance = BlockChanceSum,
    AdditiveMaxHealth = AbsoluteMaxHealth,
    FireVulnerability = FireDamageModifier,
    AOE = FireDamageModifier, // FireDamageBuff: spawned enemies take more fire damage
    DamageReduction = DamageReduceFactor,
    SelfDamageFactor = DamageReduceFactor, // DamageNegater: 1 negates the hit
    PoisonVulnerability = PoisonDamageModifier,
    Poison = PoisonDamageModifier,

    // Weapon accounting (WeaponInstance.BuffAccounting).
    WeaponPenetrate = (int)WeaponBuffs.Pierce,
    AttackRadiusStartSum = (int)WeaponBuffs.AttackRadiusStart
}
