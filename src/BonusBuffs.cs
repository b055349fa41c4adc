/// <summary>
/// Character attack-speed bonuses that WeaponInstance adds to its attacks per second, with the
/// BuffType ids.
/// </summary>
public enum BonusBuffs {
    AttackBonus = (int)BuffType.AttackSpeedFactor,
    MeleeAttackSpeedBonusPercent = (int)BuffType.MeleeSpeedFactor,
    RangeAttackSpeedBonusPercent = (int)BuffType.RangedSpeedFactor
}
