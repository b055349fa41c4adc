/*
 * Flamethrower projectile built on AbstractBullet. ShootBullet sets direction, speed, damage and
 * range, and stops the given colliders from touching this one. FixedUpdate turns it toward the
 * damage direction and moves it, and Update checks the range. Each trigger contact deals fire
 * damage reduced by DamageFallOff.
 */
using UnityEngine;

public class FlamethrowerEffect : AbstractBullet, IShootable, IDamageTypable
{
    public Damage Damage => damage;

    public DamageType DamageType => damage.damageType;

    public void ShootBullet(Collider2D[] ignoreColliders, Vector3 dir, float tspeed, Damage dam, float maxRange)
    {
        myCol = GetComponent<Collider2D>();
        // Null entries are skipped; every listed collider is excluded from collisions with this
        // one.
        foreach (var col in ignoreColliders)
        {
            if (col != null)
                Physics2D.IgnoreCollision(myCol, col);
        }

        direction = dir;
        travelSpeed = tspeed;
        damage = dam;
        isShot = true;
        maxDistanceToTravel = maxRange;
    }

    protected override void doAwake()
    {
        // Sets the world z to -1 on awake and keeps x and y.
        Vector3 localPos = myTransform.position;
        localPos.z = -1;
        myTransform.position = localPos;
    }
    
    void OnTriggerEnter2D(Collider2D collision)
    {
        onCollisionDetected(collision);
    }
    private void onCollisionDetected(Component collider)
    {
        IDamagable enemy = collider.GetComponent<IDamagable>();
        // A copy of the stored damage scaled by (1 - DamageFallOff), e.g. 20 with a falloff of
        // 0.25 gives 15, with the type always forced to Fire.
        Damage dam = new Damage()
        {
            damage = damage.damage * (1f - DamageFallOff),
            dealer = damage.dealer,
            direction = damage.direction,
            isCrit = damage.isCrit,
            origin = damage.origin,
            damageType = DamageType.Fire
        };
        if (enemy == null)
        {
            return;
        }
        enemy.DealDamage(dam);
    }
    
    void Update()
    {
        checkDistanceTraveled();
    }

    private void FixedUpdate()
    {
        Vector2 localPosition = damage.direction;
        
        // A zero direction skips both rotation and movement, so the flame stays where it is.
        if(localPosition == Vector2.zero)
        {
            return;
        }
            
        // Atan2(x, y) measures from the up axis, and the turn around -forward is clockwise: a
        // direction of (1,0) gives 90°, turning up toward the right.
        float angle = Mathf.Atan2(localPosition.x, localPosition.y) * Mathf.Rad2Deg;

        myTransform.rotation = Quaternion.AngleAxis(angle, -Vector3.forward);
        
        moveBullet();
        
    }
}
