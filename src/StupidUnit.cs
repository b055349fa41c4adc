/*
 * A simple fighting unit: it looks for the best unit of the other side around it (player units for
 * enemies, enemies for units of the player), walks there through its IPathfinder and hits it in
 * melee range at its attack rate. It holds its own health; damage can be blocked by the
 * invincibility buff, raised by the vulnerability buff, and pushes it back unless it is knockback
 * immune. On death it tells its listeners and goes back to the pool. Subclasses give the stats.
 */
using System;
using UnityEngine;

public abstract class StupidUnit : MonoBehaviour, IUnit, IDamageDealer, IObjectAddedToPool
{
    [SerializeField] protected float _priority = 1f;

    [SerializeField] private float targetUnitSearchRange = 200f;

    [SerializeField] private float targetSearchInterval = 1f;

    [SerializeField] private LayerMask targetLayers = ~0;

    [SerializeField] private bool knockbackImmune;

    [SerializeField] private float knockbackForce = 0.2f;

    private Transform myTransform;
    private IPathfinder pathfinder;
    private float nextTargetSearch;
    private float nextAttackTime;
    private bool dead;
    private bool returnedToPool;

    public abstract float MeleeRange { get; }

    protected abstract float DamagePerAttack { get; }

    protected abstract float MovementSpeed { get; }

    protected abstract float AttacksPerSecond { get; }

    public abstract float Priority { get; }

    public float MaxHealth { get; protected set; }

    public float CurrentHealth { get; protected set; }

    public IBuffAccounting BuffAccounting { get; private set; }

    public IDamagable currentTarget { get; private set; }

    public float TargetUnitSearchRange { get; set; }

    public bool KnockbackImmune { get; set; }

    public bool IsAttacking { get; private set; }

    public Vector3 Position => myTransform.position;

    public bool IsCompletelyDamaged => dead;

    public float RemainingLifePercentage => MaxHealth <= 0 ? 0 : CurrentHealth / MaxHealth;

    public event Action<IDamagable, Damage> ReceivedDamage;

    public event Action<IDamagable, Damage> BeforeDamage;

    /// <summary>After each hit this unit lands, with the unit it hit.</summary>
    public event Action<IDamagable> AttackingUnit;

    public event Action HasDied;

    private void Awake()
    {
        myTransform = transform;
        var buffs = GetComponent<EntityBuffs>();
        if (buffs == null)
        {
            buffs = gameObject.AddComponent<EntityBuffs>();
        }

        BuffAccounting = buffs.BuffAccounting;
        pathfinder = GetComponent<IPathfinder>();
        onAwake();
    }

    private void OnEnable()
    {
        // Coming back from the pool (or from death) the unit starts afresh; a unit only switched off
        // for a while (e.g. during a jump) keeps its state.
        if (dead || returnedToPool)
        {
            CurrentHealth = MaxHealth;
        }

        dead = false;
        returnedToPool = false;
        currentTarget = null;
        IsAttacking = false;
        nextTargetSearch = 0f;
        TargetUnitSearchRange = targetUnitSearchRange;
        KnockbackImmune = knockbackImmune;
        onEnable();
    }

    private void OnDisable()
    {
        IsAttacking = false;
        stopMoving();
        onDisable();
    }

    protected virtual void onAwake()
    {
    }

    protected virtual void onEnable()
    {
    }

    protected virtual void onDisable()
    {
    }

    protected virtual void Start()
    {
    }

    protected virtual void onDie(IDamageDealer damageDealer)
    {
    }

    public void onAddedObjectToPool()
    {
        returnedToPool = true;
    }

    private void Update()
    {
        if (dead)
        {
            return;
        }

        if (Time.time >= nextTargetSearch)
        {
            nextTargetSearch = Time.time + targetSearchInterval;
            currentTarget = findTarget();
        }
        else if (!isTargetable(currentTarget))
        {
            currentTarget = null;
        }

        if (pathfinder != null)
        {
            pathfinder.MaxSpeed = MovementSpeed * BuffAccounting.ReadBuffProduct((int)BuffType.SpeedFactor, 1f);
        }

        act();
    }

    /// <summary>What the unit does each frame with its current target: by default it closes in and attacks.</summary>
    protected virtual void act()
    {
        var target = currentTarget;
        if (target == null)
        {
            IsAttacking = false;
            stopMoving();
            return;
        }

        if (Vector2.Distance(Position, target.Position) > MeleeRange)
        {
            IsAttacking = false;
            moveTowards(target.Position);
            return;
        }

        IsAttacking = true;
        stopMoving();
        if (AttacksPerSecond <= 0f || Time.time < nextAttackTime)
        {
            return;
        }

        nextAttackTime = Time.time + 1f / AttacksPerSecond;
        var direction = target.Position - Position;
        target.DealDamage(new Damage
        {
            damage = DamagePerAttack,
            direction = direction,
            origin = Position,
            dealer = this,
            damageType = DamageType.Normal
        });
        AttackingUnit?.Invoke(target);
    }

    protected void moveTowards(Vector3 position)
    {
        if (pathfinder == null)
        {
            return;
        }

        pathfinder.destination = position;
        pathfinder.CanMove = true;
    }

    protected void stopMoving()
    {
        if (pathfinder != null && !pathfinder.Equals(null))
        {
            pathfinder.CanMove = false;
        }
    }

    /// <summary>The targetable unit of highest priority within the search range, the nearest among equals.</summary>
    private IDamagable findTarget()
    {
        IDamagable best = null;
        float bestPriority = float.MinValue;
        float bestDistance = float.MaxValue;
        foreach (Collider2D collider in Physics2D.OverlapCircleAll(Position, TargetUnitSearchRange, targetLayers.value))
        {
            var candidate = collider.GetComponent<IDamagable>();
            if (!isTargetable(candidate))
            {
                continue;
            }

            float priority = priorityOf(candidate);
            float distance = Vector2.Distance(Position, candidate.Position);
            if (priority > bestPriority || (priority == bestPriority && distance < bestDistance))
            {
                best = candidate;
                bestPriority = priority;
                bestDistance = distance;
            }
        }

        return best;
    }

    /// <summary>Units of the other side that are alive and not hidden by a priority of zero.</summary>
    protected virtual bool isTargetable(IDamagable candidate)
    {
        if (candidate == null || candidate.Equals(null) || candidate.IsCompletelyDamaged)
        {
            return false;
        }

        bool otherSide = this is IPlayerUnit ? candidate is IEnemy : candidate is IPlayerUnit;
        return otherSide && priorityOf(candidate) > 0f;
    }

    private static float priorityOf(IDamagable unit)
    {
        if (unit is IUnit u)
        {
            return u.Priority;
        }

        return unit is IPlayerUnit p ? p.Priority : 0f;
    }

    public void DealDamage(Damage damage)
    {
        if (dead)
        {
            return;
        }

        BeforeDamage?.Invoke(this, damage);

        if (BuffAccounting.ReadBuffSum((int)BuffType.InvincibilityActivationFlag) != 0f)
        {
            damage.damage = 0f;
        }
        else
        {
            damage.damage *= 1f + BuffAccounting.ReadBuffSum((int)BuffType.VulnerabilitySum);
        }

        CurrentHealth = Mathf.Max(0f, CurrentHealth - damage.damage);
        dead = CurrentHealth <= 0f;

        if (!dead)
        {
            if (!KnockbackImmune && damage.damage > 0f && damage.direction != Vector3.zero)
            {
                EnemyPushEffect.PushEnemy(myTransform, damage.direction, knockbackForce, 0.1f);
            }

            // Whoever hits an idle unit becomes its target.
            if (currentTarget == null && damage.dealer is IDamagable attacker && isTargetable(attacker))
            {
                currentTarget = attacker;
            }
        }

        ReceivedDamage?.Invoke(this, damage);

        if (dead)
        {
            die(damage.dealer);
        }
    }

    public void Heal(float amount)
    {
        if (dead)
        {
            return;
        }

        CurrentHealth = Mathf.Min(MaxHealth, CurrentHealth + amount);
    }

    private void die(IDamageDealer damageDealer)
    {
        IsAttacking = false;
        currentTarget = null;
        stopMoving();
        onDie(damageDealer);
        HasDied?.Invoke();
        GameObjectSingleton<DDPoolFactory>.Instance.Pool.ReturnInstance(myTransform);
    }
}
