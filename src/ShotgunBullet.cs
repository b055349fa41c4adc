/*
 * Acts as a launcher rather than a projectile. ShootBullet spawns pellets from the pool and passes
 * on its weapon buffs. It fires each pellet in its own direction with the same damage, then
 * removes itself.
 */
using UnityEngine;

public class ShotgunBullet : AbstractBullet, IShootable, IDamageTypable
{
    [SerializeField] private int numberOfBullets;
    [SerializeField] private GameObject shotgunPelletPrefab;
    [SerializeField] private int   sprayVariation;
    public int NumberOfBullets => numberOfBullets;
    public Damage Damage => damage;
    public DamageType DamageType => damage.damageType;

    public void ShootBullet(Collider2D[] ignoreColliders, Vector3 dir,
        float tspeed, Damage dam, float maxRange)
    {
        direction           = dir;
        travelSpeed         = tspeed;
        isShot              = true;
        maxDistanceToTravel = maxRange;

        // Spread pellets are numberOfBullets plus the AddBullets buff sum, truncated, plus one
        // straight shot. For example, 4 bullets with a buff of 1.7 give 5 spread pellets and 6 in
        // total.
        var tn          = (int) (numberOfBullets + 1f * WeaponBuffAccounting.ReadBuffSum(WeaponBuffs.AddBullets));
        var directions  = new Vector3[tn + 1];
        directions[0]   = dir;
        var damageLocal = dam;

        for (int i = 0; i < tn; i++)
        {
            // The integer Random.Range excludes its maximum, so a variation of 10 yields
            // whole-degree rotations from -10 to 9 around the z axis.
            directions[i + 1] = Quaternion.AngleAxis(Random.Range(-sprayVariation, sprayVariation), Vector3.forward) * dir;
        }

        foreach (var d in directions)
        {
            var shootable = GameObjectSingleton<DDPoolFactory>.Instance.Pool.RequestInstance(shotgunPelletPrefab.transform, t =>
            {
                t.SetPositionAndRotation(myTransform.position, myTransform.rotation);
            }, true).GetComponent<IShootable>();

            if (shootable is AbstractBullet ms)
            {
                ms.SetWeaponBuffs(WeaponBuffAccounting);
            }

            shootable.ShootBullet(ignoreColliders, d, tspeed, damageLocal, maxRange);
        }

        destroy();
    }
}
