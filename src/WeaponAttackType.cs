/// <summary>
/// How a melee weapon's attack is shown: a swing, a slower hammer swing, a long thrust, a short stab,
/// or the weapon's own attack animation.
/// </summary>
public enum WeaponAttackType {
    Swing,
    HammerSwing,
    Thrust,
    Stab,
    Custom
}
