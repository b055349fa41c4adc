/*
 * A bullet that chains between enemies. On each trigger hit it damages the collider, then
 * redirects toward a random enemy within JumpRange, up to numberOfJumps times. When no enemy is
 * found it stops and is removed after half a second.
 */
using System.Collections;
using System.Linq;

using UnityEngine;

public class LightningBullet : AbstractBullet, IShootable, IDamageTypable
{
    private Collider2D[] shooterCollider;

    public DamageType DamageType => damage.damageType;
    public Damage     Damage     => damage;

    public void ShootBullet(Collider2D[] ignoreColliders, Vector3 dir, float tspeed, Damage dam, float maxRange)
    {
        shooterCollider             = ignoreColliders;
        direction                   = dir;
        travelSpeed                 = tspeed;
        damage                      = dam;
        isShot                      = true;
        maxDistanceToTravel         = maxRange;
    }

    private  int     currentJumps;
    [SerializeField] private float JumpRange;
    [SerializeField] private int   numberOfJumps;

    private void OnTriggerEnter2D(Collider2D collider)
    {
        // The shooter's colliders are skipped here and are also excluded from jump targets.
        if (shooterCollider.Contains(collider)) return;

        var damagable = collider.GetComponent<IDamagable>();
        damagable?.DealDamage(base.damage);
        ignoreCollision(collider);

        var rb = collider.GetComponent<Rigidbody2D>();

        if(rb != null)
        {
            rb.velocity = Vector2.zero;
            rb.position = collider.transform.position;
        }
        
        // Candidates are IEnemy components near the bullet, excluding shooter colliders. The enemy
        // just hit is excluded by a reference comparison with its IDamagable.
        var nearestEnemy = Physics2D.OverlapCircleAll(myTransform.position, JumpRange)
            .Where(c => !shooterCollider.Contains(c))
            .Select(c => c.GetComponent<IEnemy>())
            .Where(c => c != null && !ReferenceEquals(c, damagable))
            .Select(c => c).ToArray();

        if (nearestEnemy.Length > 0 && currentJumps < numberOfJumps)
        {
            var enemyPosition = nearestEnemy[Random.Range(0, nearestEnemy.Length)].Position;
            
            direction = enemyPosition - base.transform.position;
            currentJumps++;
        }
        else
        {
            direction    =  direction.normalized;
            travelSpeed  =  0;
            StartCoroutine(delayedDestroy());
        }

        // Reaching the limit also schedules removal, but the last redirect keeps flying during the
        // 0.5 s delay. With numberOfJumps 2, the second jump both redirects and starts the
        // countdown.
        if (currentJumps >= numberOfJumps)
        {
            StartCoroutine(delayedDestroy());
        }
    }

    private IEnumerator delayedDestroy()
    {
        yield return new WaitForSeconds(0.5f);
        destroy();
    }


    private void Update()
    {
        checkDistanceTraveled();
    }

    private void FixedUpdate()
    {
        moveBullet();
    }

    private void OnEnable()
    {
        // Reset on every enable so that a reused instance gets its full jump count again.
        currentJumps = 0;
    }
}
