/// <summary>
/// Buff kinds of a weapon's own accounting (WeaponInstance.BuffAccounting), chosen by a weapon stat
/// mod. Each value is the id its reader uses: WeaponInstance reads 0 to 5, Rocket 8, AttackExecuter
/// the crit modifier, ShotgunBullet 10, MeleeAttackRepresentation 15, Bullet the pierce, weak-target
/// and close-range fire kinds.
/// </summary>
public enum WeaponBuffs {
    Damage = 0,
    Range = 1,
    AttackSpeed = 2,
    AmmoInClip = 3,
    ReloadTime = 4,
    Precision = 5,
    ExplosionRadius = 8,
    CritModifier = (int)BuffType.CritFactor,
    AddBullets = 10,
    AttackRadiusStart = 15,
    Pierce = 20,
    ExtraDamageAgainstWeakTarget = 21,
    FireDamageCloseRange = 22,
    GainPowerFromCrit = 23,
    NoAmmoReduction = 24
}
