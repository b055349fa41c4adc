/*
 * Standard projectile. ShootBullet arms it and reads a pierce chance from the weapon's buffs
 * unless pierceOverride is set. Update tracks distance and FixedUpdate drives movement through the
 * base class. On each collision the bullet applies range falloff, the weak-target bonus and
 * close-range fire damage. It then either returns to the pool or passes through, at a lower pierce
 * chance.
 */
using UnityEngine;

public class Bullet : AbstractBullet, IShootable, IDamageTypable {
  /// <summary>
  /// -1 means the pierce chance comes from the weapon's Pierce buff sum; any other value is used as
  /// the chance directly.
  /// </summary>
  [SerializeField] private float pierceOverride = -1;
  private float remainingPierceChance;

  public Damage Damage => damage;

  public DamageType DamageType => damage.damageType;

  public void ShootBullet(Collider2D[] ignoreColliders, Vector3 dir, float tspeed, Damage dam, float maxRange) {
    foreach (var c in ignoreColliders) {
      if (c != null) {
        ignoreCollision(c);
      }
    }

    direction = dir;
    travelSpeed = tspeed;
    damage = dam;
    isShot = true;
    // Assigning the range through the property also resets distanceTraveled to 0.
    maxDistanceToTravel = maxRange;

    if (pierceOverride == -1) {
      remainingPierceChance = WeaponBuffAccounting?.ReadBuffSum(Buff.Pierce) ?? 0;
    } else {
      remainingPierceChance = pierceOverride;
    }
  }

  /// <summary>
  /// Puts the bullet at z -0.1 when it is created.
  /// </summary>
  protected override void doAwake() {
    var _zpos = myTransform.position;
    _zpos.z = -0.1f;

    myTransform.position = _zpos;
  }

  private void OnCollisionEnter2D(Collision2D collision) {
    onCollisionDetected(collision.contacts[0].point, collision.collider);
  }

  /// <summary>
  /// Anything that cannot be damaged returns the bullet to the pool at once. Other colliders are
  /// not damaged while a specific target is still pending, unless the pierce roll succeeds; hitting
  /// the target itself clears it. A bullet that dealt no damage, or that pierced, ignores this
  /// collider and snaps to the contact point. It then resumes its flight with the pierce chance
  /// multiplied by 0.75, so 0.8 becomes 0.6, then 0.45.
  /// </summary>
  private void onCollisionDetected(Vector2 pos, Collider2D collider) {
    var damageable = collider.GetComponent<IDamagable>();
    if (damageable == null) {
      destroy();
      return;
    }

    var shouldDealDamage = true;
    var doesPierce = shouldBulletPierce();

    if (specificTarget != null) {
      if (specificTarget == damageable) {
        specificTarget = null;
      } else {
        shouldDealDamage = doesPierce;
      }
    }

    float buffDamage = 0f;
    DamageType buffDamageType = damage.damageType;
    
    float fallOff = DamageFallOff;

    if (WeaponBuffAccounting != null) {
      // The weak-target bonus applies at or below half remaining life.
      if (damageable.RemainingLifePercentage <= 0.5f) {
        buffDamage = damage.damage * WeaponBuffAccounting.ReadBuffSum(Buff.ExtraDamageAgainstWeakTarget);
      }

      // Fire damage applies only within the weapon's range, where falloff is exactly 0.
      if (fallOff == 0f && shouldDealDamage) {
        if (WeaponBuffAccounting.HasBuff(Buff.FireDamageCloseRange)) {
          dealFireDamage(damageable);
        }
      }
    }

    var toDamage = new Damage() {
      damage = (damage.damage + buffDamage) * (1f - fallOff),
      damageType = buffDamageType,
      dealer = damage.dealer,
      isCrit = damage.isCrit,
      origin = damage.origin,
      direction = damage.direction
    };

    if (shouldDealDamage) {
      damageable.DealDamage(toDamage);
    }

    if (shouldDealDamage && doesPierce == false) {
      destroy();
    } else {
      ignoreCollision(collider);
      myRigid.position = pos;
      myRigid.velocity = Vector2.zero;
      myTransform.position = pos;

      moveBullet();

      remainingPierceChance *= 0.75f;
    }
  }

  private bool shouldBulletPierce() {
    if (WeaponBuffAccounting == null) {
      return false;
    }

    var chance = remainingPierceChance;
    // A chance of 0.3 pierces about 30% of hits; a chance of 1 or more pierces almost every hit.
    if (chance == 0)
      return false;

    return chance > UnityEngine.Random.value;
  }

  private void dealFireDamage(IDamagable damagable) {
    var fireDamage = new Damage() {
      damage = WeaponBuffAccounting.ReadBuffSum(Buff.FireDamageCloseRange),
      damageType = DamageType.Fire,
      dealer = damage.dealer,
      origin = damage.origin,
      direction = damage.direction
    };

    damagable.DealDamage(fireDamage);
  }

  private void Update() {
    checkDistanceTraveled();
  }

  private void FixedUpdate() {
    moveBullet();
  }
}
