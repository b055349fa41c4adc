/*
 * A bullet that explodes on its first physics collision. It spawns a pooled explosion effect and
 * damages every IDamagable within the buffed radius on layermask. It then plays a sound, pushes
 * enemies in an outer ring and removes itself.
 */
using System.Linq;

using UnityEngine;

public class Rocket : AbstractBullet, IShootable, IDamageTypable
{
    [SerializeField] private float explosionRadius = 2;
    [SerializeField] private AudioSource audioSource;
    [SerializeField] private GameObject explosion;
    [SerializeField] private VariableSound   variableSound;
    [SerializeField] private LayerMask layermask;
    
    public float ExplosionRadius => explosionRadius;
    public Damage Damage => damage;
    public DamageType DamageType => damage.damageType;

    public void ShootBullet(Collider2D[] ignoreColliders, Vector3 dir, float tspeed, Damage dam, float maxRange)
    {
        // ignoreColliders may be null, in which case no collisions are ignored.
        if (ignoreColliders != null)
        {
            var c = GetComponent<Collider2D>();
        
            foreach (var collider2D in ignoreColliders)
            {
                if (collider2D != null) Physics2D.IgnoreCollision(c, collider2D);
            }
        }

        direction           = dir;
        travelSpeed         = tspeed;
        damage              = dam;
        isShot              = true;
        maxDistanceToTravel = maxRange;
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        Explode();
    }

    public void Explode()
    {
        var myPos = myTransform.position;
        
        GameObjectSingleton<DDPoolFactory>.Instance.Pool.RequestInstance(explosion.transform, t =>
        {
            t.SetPositionAndRotation(myPos, myTransform.rotation);
            // The effect's scale and the damage radius grow by the same ExplosionRadius buff sum.
            t.localScale *= 1 + WeaponBuffAccounting.ReadBuffSum(WeaponBuffs.ExplosionRadius);
        }, true);

        // Example: an explosionRadius of 2 with a buff sum of 0.5 gives a damage radius of 3.
        var rad = explosionRadius * (1 + WeaponBuffAccounting.ReadBuffSum(WeaponBuffs.ExplosionRadius));
        
        var hitColliders = Physics2D.OverlapCircleAll(myPos, rad, layermask);
        
        var hitDamagables = hitColliders.Select(c => c.GetComponent<IDamagable>()).Where(c => c != null).ToArray();

        foreach (var damagable in hitDamagables)
        {
            damagable.DealDamage(damage);
        }
        GameObjectSingleton<SoundSpawner>.Instance.PlaySound(variableSound, transform.position);
        // The push circle is twice the unbuffed radius and leaves out colliders already damaged.
        // With radius 2 and buff 0.5, only colliders in the 4-unit circle but not the 3-unit one
        // are pushed.
        EnemyPushEffect.PushEnemies(Physics2D.OverlapCircleAll(myPos, explosionRadius + explosionRadius * 1f, layermask).Except(hitColliders).ToArray(), myPos, 2f);
        destroy();
    }

    private void Update()
    {
        // Distance is only checked after ShootBullet has run.
        if (!isShot) return;

        checkDistanceTraveled();
    }

    private void FixedUpdate()
    {
        moveBullet();
    }
}
