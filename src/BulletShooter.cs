/*
 * Spawns a bullet at this object's position and fires it along the object's right axis, using the
 * configured speed and damage.
 */
using UnityEngine;

public class BulletShooter : MonoBehaviour, IDamageDealer
{
    [SerializeField]
    private GameObject bulletPrefab;
    [SerializeField]
    private int damage;
    [SerializeField]
    private float lifeTime;
    [SerializeField]
    private float travelSpeed;

    public void Shoot()
    {
        var bullet = Instantiate(bulletPrefab, transform.position, Quaternion.identity).GetComponent<IShootable>();
        // Range is lifeTime times travelSpeed, so 2 s at 5 units per second gives 10 units.
        bullet.ShootBullet(null, transform.right, travelSpeed, new Damage
        {
            damage = damage
        }, this.lifeTime * travelSpeed);
    }
}
