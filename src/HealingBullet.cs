/*
 * A healing projectile that only affects one chosen character. ShootBullet sets it up, and after a
 * short delay it jumps straight onto that target. When its trigger touches the target, it heals
 * the target by the damage amount and removes itself. Update counts the range value down every
 * frame and destroys the bullet once it reaches zero.
 */
using UnityEngine;
using DG.Tweening;
public class HealingBullet : AbstractBullet
{
    private CharacterBehaviour target;
    public Damage Damage { get { return damage; } }
    public DamageType DamageType { get { return damage.damageType; } }
    public void ShootBullet(Collider2D[] ignoreColliders, Vector3 dir, float tspeed, Damage dam, float maxRange, CharacterBehaviour cTarget)
    {
        foreach (var c in ignoreColliders)
        {
            if (c != null)
            {
                this.ignoreCollision(c);
            }
        }
        this.direction = dir;
        this.travelSpeed = tspeed;
        this.damage = dam;
        this.isShot = true;
        this.maxDistanceToTravel = maxRange;
        this.target = cTarget;
        this.clearTrail();
        this.trailNeedsRefreshing = false;
        this.myTrailTransform.position = myTransform.position;
        // The bullet never travels along dir. 0.2 seconds after firing it is placed on the
        // target's current position, and the true flag makes that delay ignore the time scale.
        DOVirtual.DelayedCall(0.2f, this.moveToTarget,true);
    }
    protected override void doAwake()
    {
        var temp = myTransform.position;
        myTransform.position = temp;
    }
    private void OnTriggerEnter2D(Collider2D collision)
    {
        this.onCollisionDetected(collision.transform.position, collision);
    }
    void onCollisionDetected(Vector2 pos, Collider2D collider)
    {
        var struck = collider.GetComponent<CharacterBehaviour>();
        // Colliders other than the chosen target are ignored, so the bullet passes through enemies
        // and other survivors without being used up.
        if (struck != target)
            return;
        // Only reached when the target itself is null and the collider has no CharacterBehaviour;
        // the bullet is then removed without healing.
        if (struck == null)
        {
            this.destroy();
            return;
        }
        float heal = this.Damage.damage;
        struck.Character.Stats.Heal(heal);
        this.destroy();
    }


    void Update()
    {
        // maxRange is spent as seconds, not distance: a maxRange of 2 destroys the bullet two
        // seconds after it starts updating.
        maxDistanceToTravel -= Time.deltaTime;
        if (maxDistanceToTravel <= 0)
        {
            this.destroy();
        }
    }

    protected void moveToTarget()
    {
        if (!isShot)
        {
            return;
        }
        myTransform.position = target.transform.position;
        if (myTrailTransform == null)
        {
            return;
        }
        myTrailTransform.position = myTransform.position;
    }
}
