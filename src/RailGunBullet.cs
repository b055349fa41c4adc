/*
 * A straight-moving bullet that damages each trigger it enters. The shooter's colliders are
 * excluded through physics. The hit handler never stops or removes the bullet, so it passes
 * through targets.
 */
using UnityEngine;

public class RailGunBullet : AbstractBullet, IShootable, IDamageTypable
{
    public Damage     Damage     => damage;
    public DamageType DamageType => damage.damageType;

    public void ShootBullet(Collider2D[] ignoreColliders, Vector3 dir, float tspeed, Damage dam, float maxRange)
    {
        var col = GetComponent<Collider2D>();
        
        // Null entries are skipped, but ignoreColliders itself must not be null, or the foreach
        // throws.
        foreach (var collider2D in ignoreColliders)
        {
            if (collider2D != null) Physics2D.IgnoreCollision(col, collider2D);
        }
        
        direction           = dir;
        travelSpeed         = tspeed;
        damage              = dam;
        isShot              = true;
        maxDistanceToTravel = maxRange;
    }

    private void OnTriggerEnter2D(Collider2D collider)
    {
        var damagable = collider.GetComponent<IDamagable>();
        damagable?.DealDamage(damage);
        ignoreCollision(collider);
        
        var rb      = collider.GetComponent<Rigidbody2D>();

        // Clears the hit body's velocity and snaps its rigidbody position to its transform.
        if (rb != null)
        {
            rb.velocity = Vector2.zero;
            rb.position = collider.transform.position;
        }
    }

    private void Update()
    {
        checkDistanceTraveled();
    }

    private void FixedUpdate()
    {
        moveBullet();
    }
}
