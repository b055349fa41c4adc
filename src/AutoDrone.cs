/*
 * Runs a drone that shoots pooled bullets at the nearest enemy in range that is not completely
 * damaged. Update re-searches at most once per second and only when the target is missing or out
 * of range; the target's HasDied event forces an immediate re-search. A bullet is fired once the
 * buffed attack interval has passed. The drone destroys itself when a wave is won or the game
 * finishes, and OnDestroy removes every subscription it made.
 */
using System.Linq;
using UnityEngine;

public class AutoDrone : MonoBehaviour, IDamageDealer
{
    [SerializeField] private float attackInvervall;
    [SerializeField] private float attackRange;
    [SerializeField] private AudioSource audioSource;

    private EntityBuffs buffs;
    [SerializeField] private GameObject bulletPrefab;
    [SerializeField] private float bulletspeed;

    private StupidEnemy currentTarget;
    [SerializeField] private int damageAmount;

    [SerializeField] private DamageType damageType;
    [SerializeField] private LayerMask enemySearchLayer;
    private RAGameManager gameManager;
    private float lastAttackTime;
    private float lastUnitCacheTime;
    private readonly float searchRadius = 40.0f;
    private DroneMovement droneMovement;
    private Transform myTransform;
    [SerializeField] private VariableSound shootSound;

    /// <summary>
    /// A separate accounting from the EntityBuffs component: it is handed to each bullet as its
    /// weapon buffs, while the drone's own stats read from EntityBuffs.
    /// </summary>
    public BuffAccounting BuffAccounting { get; } = new BuffAccounting();

    public int DamageAmount
    {
        get => damageAmount;
        set => damageAmount = value;
    }

    public float AttackInvervall
    {
        get
        {
            // Attack-speed buffs shorten the interval, so a base of 1.0 second with a buff sum of
            // 0.25 gives 1.0 / 1.25 = 0.8 seconds.
            float buff = 1 + buffs.BuffAccounting.ReadBuffSum((int) BuffType.AttackSpeed);
            return attackInvervall / buff;
        }
        set => attackInvervall = value;
    }

    private void Start()
    {
        gameManager = RAGameManager.FindInstance();

        gameManager.WaveWon += DestroyDrone;
        gameManager.GameFinished += DestroyDroneAtEnd;

        buffs = GetComponent<EntityBuffs>();

        myTransform = transform;
        droneMovement = GetComponent<DroneMovement>();
        SearchTarget();
    }

    private void DestroyDroneAtEnd(bool obj)
    {
        DestroyDrone(0);
    }

    private void DestroyDrone(int obj)
    {
        Destroy(gameObject);
    }

    private void OnDestroy()
    {
        // Unsubscribes from the target so a dying enemy no longer calls back into a destroyed
        // drone.
        if (currentTarget != null) currentTarget.HasDied -= FindNewTarget;

        if (gameManager != null)
        {
            gameManager.WaveWon -= DestroyDrone;
            gameManager.GameFinished -= DestroyDroneAtEnd;
        }
    }

    private void SearchTarget()
    {
        // Throttles the physics overlap query to at most one run per second.
        if (Time.time - lastUnitCacheTime > 1.0f)
        {
            if (currentTarget != null && Vector2.Distance(currentTarget.Position, myTransform.position) > attackRange ||
                currentTarget == null)
            {
                // Drops the old target's HasDied handler before switching, so a former target
                // cannot later trigger a retarget.
                if (currentTarget != null) currentTarget.HasDied -= FindNewTarget;
                currentTarget = findZombies();

                if (currentTarget != null) currentTarget.HasDied += FindNewTarget;
            }

            lastUnitCacheTime = Time.time;
        }
    }

    private void FindNewTarget()
    {
        if (currentTarget != null) currentTarget.HasDied -= FindNewTarget;
        currentTarget = null;
        // Zeroing the cache time lets the throttle check pass at once (whenever Time.time is above
        // one second), so a new target is searched right after a death.
        lastUnitCacheTime = 0;
        SearchTarget();
    }

    private StupidEnemy findZombies()
    {
        return Physics2D.OverlapCircleAll(myTransform.position, attackRange, enemySearchLayer)
            .Select(c => c.GetComponent<StupidEnemy>()).Where(possibleTarget => possibleTarget != null && !possibleTarget.IsCompletelyDamaged)
            .OrderBy(t => Vector3.Distance(myTransform.position, t.Position)).FirstOrDefault();
    }

    private void Update()
    {
        SearchTarget();
        // The second check also catches a target that compares equal to null through its Equals
        // override.
        if (currentTarget == null || currentTarget.Equals(null)) return;

        if (Vector2.Distance(myTransform.position, currentTarget.Position) > attackRange) return;

        // Uses the strict greater test, so a shot needs more than a full interval since the last
        // one.
        if (Time.time - lastAttackTime <= AttackInvervall) return;
        lastAttackTime = Time.time;

        attackTarget(currentTarget);
    }

    private void attackTarget(StupidEnemy currentTarget)
    {
        // The callback sets the bullet's position and rotation to the drone's during the pool
        // request.
        Transform bulletTransform = GameObjectSingleton<DDPoolFactory>.Instance.Pool.RequestInstance(bulletPrefab.transform, t =>
        {
            t.SetPositionAndRotation(transform.position, myTransform.rotation);
        });

        Vector2 direction;
        direction.x = currentTarget.Position.x - myTransform.position.x;
        direction.y = currentTarget.Position.y - myTransform.position.y;

        // Drone-damage buffs add a fraction of the base: 10 damage with a sum of 0.5 gives 10 + 5
        // = 15.
        float realDmg = damageAmount + damageAmount * buffs.BuffAccounting.ReadBuffSum((int) BuffType.DroneDamage);
        Damage damage = new Damage
        {
            damage = realDmg,
            damageType = damageType,
            dealer = this,
            direction = direction
        };

        IShootable shootable = bulletTransform.GetComponent<IShootable>();
        AbstractBullet bullet = shootable as AbstractBullet;
        if (bullet != null)
        {
            if (currentTarget != null) bullet.SetSpecificTarget(currentTarget);

            bullet.SetWeaponBuffs(BuffAccounting);
        }

        Collider2D[] array = new Collider2D[0];
        // The unnormalised direction stays in the Damage record, and the shot itself uses the
        // normalised one.
        shootable.ShootBullet(array, direction.normalized, bulletspeed, damage, 3 * bulletspeed);

        playVariableSound(shootSound);
    }

    private void playVariableSound(VariableSound varSound)
    {
        if (varSound == null) return;
        RandomizedSound sound = varSound.GetNewSound();

        if (sound.clip == null) return;
        audioSource.clip = sound.clip;
        audioSource.pitch = sound.pitch;
        // Plays the randomized sound at a fifth of its volume.
        audioSource.volume = sound.volume * 0.2f;
        audioSource.loop = false;
        audioSource.Play();
    }
}
