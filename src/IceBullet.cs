/*
 * Bullet whose direction, speed, damage and range are set by ShootBullet; it moves in each physics
 * step and checks its distance each frame. On a hit it deals damage, and for a StupidEnemy that
 * has EntityBuffs it also sets a zero speed factor and shows a freeze effect for freezeDuration
 * seconds.
 */
using DG.Tweening;
using UnityEngine;

public class IceBullet : AbstractBullet, IShootable, IDamageTypable
{
    [SerializeField] private float freezeDuration;
    [SerializeField] private GameObject freezeEffect;

    public Damage Damage => damage;
    public DamageType DamageType => damage.damageType; 
    
    public void ShootBullet(Collider2D[] ignoreColliders, Vector3 dir, float tspeed, Damage dam, float maxRange)
    {
        var c = GetComponent<Collider2D>();
        // Null entries in ignoreColliders are skipped; every other collider in the list stops
        // colliding with this bullet.
        foreach (var col in ignoreColliders)
        {
           if(col != null) Physics2D.IgnoreCollision(c, col);
        }
        
        direction = dir;
        travelSpeed = tspeed;
        damage = dam;
        isShot = true;
        maxDistanceToTravel = maxRange;
        // Nudges the bullet 0.1 units along the damage direction before its first move.
        transform.Translate(damage.direction * 0.1f);
    }
    
    
    private void OnTriggerEnter2D(Collider2D collision)
    {
        var enemy = collision.GetComponent<IDamagable>();
        enemy?.DealDamage(damage);

        var stupidEnemy = enemy as StupidEnemy;
        if (stupidEnemy == null) return;

        var buff = stupidEnemy.GetComponent<EntityBuffs>();
        if (buff == null) return;
        
        // This bullet is the source key of the buff, so the delayed RemoveBuff below takes off
        // exactly the entry added here.
        buff.BuffAccounting.AddBuff(this, BuffType.SpeedFactor, 0);

        var effect = Instantiate(freezeEffect, stupidEnemy.transform);
        // The effect object is parented to the enemy and destroyed after the same duration that
        // the buff lasts.
        Destroy(effect, freezeDuration);
        
        DOVirtual.DelayedCall(freezeDuration, () =>
        {
            buff.BuffAccounting.RemoveBuff(this, BuffType.SpeedFactor);

        });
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
