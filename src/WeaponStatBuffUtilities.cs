/// <summary>
/// Ids of the weapon buffs that the weapon stat bars read.
/// </summary>
public static class WeaponStatBuffUtilities {
    public const int ExplosionRadiusMultiplierBuff = (int)WeaponBuffs.ExplosionRadius;
    public const int BulletAmountMultiplierBuff = (int)WeaponBuffs.AddBullets;
}
