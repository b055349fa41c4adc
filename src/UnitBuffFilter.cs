/// <summary>
/// The buff kinds a unit such as a pet reads, with the BuffType ids.
/// </summary>
public enum UnitBuffFilter {
    DamageMultiplier = (int)BuffType.DamageFactorSum,
    AttackSpeedBoost = (int)BuffType.AttackSpeedFactor
}
