/*
 * Picks what a character should pursue and drives its movement, and also takes the damage dealt to
 * it. Two coroutines re-evaluate targets, one over a wide radius every 5 to 10 seconds and one
 * over a 2-unit radius each second, and Update re-evaluates whenever the current target is gone or
 * inactive. Candidates come from a Physics2D circle query; each is scored by the ITargetHandler
 * components on the same GameObject, and the highest-priority one becomes CurrentTarget, whose
 * setter hands it to its handler and points the pathfinder at it. Claim counts on limited targets
 * are kept in step through handleTarget and clearTarget. AutonomousLocks blocks all automatic
 * re-evaluation while it has entries.
 */
using Pathfinding;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

/// <summary>
/// A dynamic MonoBehaviour which goes through a list of ICharacterTarget components and decides which one
/// should be the focus.
/// It determines this through their priority and the nature of each component.
/// Other components should make use of this through querying for the components of type CharacterBehaviour
/// and getting the CurrentTarget property.
/// </summary>
public class CharacterBehaviour : MonoBehaviour, IDamageDealer, IPlayerUnit
{
    private const float localPOIFindRadius = 2f;

    private readonly Collider2D[] allocedCollider2Ds = new Collider2D[1000];

    /// <summary>
    /// Only the entry with the highest Priority is used, and only when a search runs with the
    /// default radius of -1.
    /// </summary>
    public readonly HashSet<ITargetSearchParameterOverride> SearchParameterOverrides =
        new HashSet<ITargetSearchParameterOverride>();

    private readonly List<ICharacterTarget> tmpTargetList = new List<ICharacterTarget>(1000);
    private ICharacterTarget _currentTarget;
    private GameObject currentTargetGO;
    private float currentTargetPriority;
    public VariableSound deathSound;
    /// <summary>
    /// -1 means no filter; while it holds another value, only targets with strictly higher priority
    /// can win.
    /// </summary>
    private float filterPriorityBelow = -1f;
    private ILimitedCharacterTarget lastTargetLimit;
    private Transform myTransform;
    private IPathfinder pathfinder;
    private Vector3 randomTargetPosition;
    private ITargetHandler[] targetHandlers;

    [SerializeField] private LayerMask targetLayers;

    public HashSet<object> AutonomousLocks { get; set; } = new HashSet<object>();

    public bool Autonomous => AutonomousLocks.Count == 0;

    private bool Invincible => BuffAccounting.ReadBuffSum(BuffType.Invincible) != 0;

    /// <summary>
    /// When the character is hidden (pathfinder disabled) and has a target, the target's position
    /// stands in for its own.
    /// </summary>
    public Vector3 OnGridPosition => IsVisible || CurrentTarget == null ? Position : CurrentTarget.Position;

    public ICharacterTarget CurrentTarget
    {
        get => _currentTarget;
        private set
        {
            var oldTarget = _currentTarget;
            var newTarget = value;
            _currentTarget = newTarget;
            // The old handler gets Quit only when the target really changes; the rest of the
            // setter runs even when the same target is assigned again.
            if (oldTarget != null && newTarget != oldTarget)
            {
                HandlerForTarget(oldTarget).Quit(oldTarget);
            }

            // Cached so Update can check activeInHierarchy without casting each frame; targets
            // that are not MonoBehaviours get null, and Update then treats the target as gone.
            currentTargetGO = newTarget is MonoBehaviour newTargetMono ? newTargetMono?.gameObject : null;

            if (newTarget != null && !newTarget.Equals(null))
            {
                MoveTowardsTarget(newTarget);
                handleTarget(newTarget);
            }

            // Runs for every assignment, including null, so pathfinder must be set before the
            // first assignment (see OnEnable).
            pathfinder.ForceRepath();
        }
    }

    private float defaultTargetSearchRange => 200;

    /// <summary>
    /// Armor slowdown is softened by Strength and Agility adds on top: SpeedReduction 0.8 with
    /// Strength 50 gives 0.4, plus Agility 20 gives 0.2, so 0.6 × SpeedFactor. With no armor the
    /// product is null and 1 is used, giving 1 + Agility/100.
    /// </summary>
    private float movementSpeedFactor =>
        ((1f * (Character.Stats.ArmorSlot?.ArmorType.SpeedReduction * (1 - Character.Stats.Strength / 100f) ?? 1)) +
         Character.Stats.Agility / 100f) * SpeedFactor;

    public Character Character { get; private set; }

    public bool IsRunning { get; set; }

    public float SpeedFactor { get; set; }

    public IBuffAccounting BuffAccounting { get; private set; }

    public Vector3 Position => myTransform.position;

    public float Priority => 2;

    public void DealDamage(Damage damage)
    {
        BeforeDamage?.Invoke(this, damage);
        IDamageDealer dealer = damage.dealer;
        // Starvation skips dodge, reductions, vulnerabilities and invincibility, and is applied in
        // full.
        if (damage.damageType != DamageType.Starvation)
        {
            bool fromAirstrike = dealer is Airstrike;
            float dodgeChance = BuffAccounting.ReadBuffSum(BuffType.DodgeChance);
            bool dodge = damage.damageType == DamageType.Kinetic && !fromAirstrike &&
                         Random.value < dodgeChance;

            float reduction = BuffAccounting.ReadBuffSum(BuffType.DamageReduction);
            // Reduction is a fraction of the hit: 20 damage with reduction 0.25 leaves 15; the
            // clamp stops a negative reduction from adding damage.
            damage.damage -= Mathf.Clamp(damage.damage * reduction, 0, float.MaxValue);

            float poisonVulnerability = BuffAccounting.ReadBuffProduct(BuffType.PoisonVulnerability, 1);
            if (damage.damageType == DamageType.Poison)
            {
                damage.damage = Mathf.Clamp(damage.damage * poisonVulnerability, 0, float.MaxValue);
            }

            var fireVulnerability = BuffAccounting.ReadBuffProduct(BuffType.FireVulnerability, 1);
            if (damage.damageType == DamageType.Fire)
            {
                damage.damage = Mathf.Clamp(damage.damage * fireVulnerability, 0, float.MaxValue);
            }

            // A dodged or invincible hit still raises ReceivedDamage, but with zero damage, and
            // skips re-targeting and the death check.
            if ((Invincible || dodge) && damage.damageType != DamageType.Unblockable)
            {
                ReceivedDamage?.Invoke(this, new Damage {damage = 0, dealer = damage.dealer});
                return;
            }

            if (fromAirstrike)
            {
                // Applied after the reductions, so an airstrike deals a tenth of the already
                // reduced amount.
                damage.damage *= 0.1f;
            }
        }

        Character.Stats.ApplyDamage(damage.damage, dealer);

        // Poison leaves the character at exactly 1 health at worst: health 0.3 is healed by 0.7.
        if (damage.damageType == DamageType.Poison && Character.Stats.CurrentHealth <= 1)
        {
            //prevent deaths from poison damage
            Character.Stats.Heal(1 - Character.Stats.CurrentHealth);
        }

        //change target after hit
        ReEvaluateTarget();
        ReceivedDamage?.Invoke(this, damage);

        if (!Character.Stats.IsDead)
        {
            return;
        }

        die();
    }

    public bool IsCompletelyDamaged => Character.Stats.IsDead;

    public float RemainingLifePercentage => Character.Stats.CurrentHealth / Character.Stats.MaxHealth;

    public event Action<IDamagable, Damage> ReceivedDamage;

    public event Action<IDamagable, Damage> BeforeDamage;

    public void ForceTarget(ICharacterTarget target)
    {
        CurrentTarget = target;
    }

    private void Awake()
    {
        myTransform = transform;
        var buff = gameObject.GetComponent<EntityBuffs>();
        if (buff == null)
        {
            buff = gameObject.AddComponent<EntityBuffs>();
        }

        BuffAccounting = buff.BuffAccounting;
        SpeedFactor = 1;
        targetHandlers = GetComponents<ITargetHandler>();
    }

    private void OnEnable()
    {
        pathfinder = GetComponent<IPathfinder>();
        clearTarget();
        // pathfinder is fetched before clearTarget because the CurrentTarget setter calls
        // ForceRepath.
        StartCoroutine(findCurrentTarget());
        StartCoroutine(findNearbyTarget());
    }

    private void resetAllocatedColliders()
    {
        for (var i = 0; i < allocedCollider2Ds.Length; i++)
        {
            allocedCollider2Ds[i] = null;
        }
    }

    public void AssignCharacter(Character character)
    {
        Character = character;
        Character.Stats.__InjectBuffAccounting(BuffAccounting);
    }

    private IEnumerator findCurrentTarget()
    {
        while (true)
        {
            yield return new WaitForSeconds(Random.Range(5f, 10f));
            // Uses a fixed 200 radius rather than -1, so SearchParameterOverrides do not apply to
            // this periodic search.
            ReEvaluateTarget(defaultTargetSearchRange);
        }

        // ReSharper disable once IteratorNeverReturns
    }

    private IEnumerator findNearbyTarget()
    {
        var waitForEndOfFrame = new WaitForEndOfFrame();
        var oneSec = new WaitForSeconds(1);
        while (true)
        {
            yield return oneSec; //look for new targets once per sec
            // Waits until the end of the frame so the short-range check runs after this frame's
            // Update calls.
            yield return waitForEndOfFrame;
            // Locks in the current target's priority so the 2-unit scan can only switch to
            // something strictly more important; the filter is cleared right after.
            filterPriorityBelow = currentTargetPriority; //dont change current target anymore
            ReEvaluateTarget(localPOIFindRadius);
            filterPriorityBelow = -1f;
        }

        // ReSharper disable once IteratorNeverReturns
    }

    private ICharacterTarget mostImportantTarget(float radius)
    {
        var hitTargets = findNearbyTargets(radius);
        ICharacterTarget mostImportant = null;
        // Starts at the filter value, or float.MinValue when unfiltered; because the comparison is
        // strict, the first of several equal-priority targets wins.
        var targetPriority =
            -1f == filterPriorityBelow
                ? float.MinValue
                : filterPriorityBelow;
        foreach (ICharacterTarget target in hitTargets)
        {
            if (target is ILimitedCharacterTarget cappedTarget)
            {
                var claimers = cappedTarget.Claimers;
                // A capped target already at MaxClaims is skipped unless this character is one of
                // its claimers.
                if (!claimers.Contains(this) && claimers.Count >= cappedTarget.MaxClaims)
                {
                    continue;
                }
            }

            var p = this.targetPriority(target);
            if (p <= targetPriority)
            {
                continue;
            }

            mostImportant = target;
            targetPriority = p;
        }

        // Becomes the threshold for the next short-range scan; when nothing beat the filter it
        // stays equal to the filter.
        currentTargetPriority = targetPriority;
        return mostImportant;
    }

    private ICharacterTarget[] findNearbyTargets(float radius)
    {
        // Clears all 1000 slots so no collider from an earlier query is left in the buffer.
        resetAllocatedColliders();
        var r = radius;
        var pos = Position;
        // The sentinel -1 selects the top-priority override's radius and centre, or the default
        // 200 around this character.
        if (r == -1)
        {
            var p = SearchParameterOverrides.OrderByDescending(o => o.Priority).FirstOrDefault();
            if (p == null || p.Equals(null))
            {
                r = defaultTargetSearchRange;
            }
            else
            {
                r = p.TargetSearchRadius;
                pos = p.TargetSearchPosition;
            }
        }
    

        var count = Physics2D.OverlapCircleNonAlloc(pos, r, allocedCollider2Ds, targetLayers.value);
        var targetList = tmpTargetList;
        targetList.Clear();
        for (var i = 0; i < count; i++)
        {
            var t = allocedCollider2Ds[i].GetComponent<ICharacterTarget>();
            if (t == null || t.Equals(null))
            {
                continue;
            }

            var valid = false;
            // A collider counts as a target if at least one handler is responsible for it and
            // calls it valid.
            foreach (ITargetHandler handler in targetHandlers)
            {
                if (!handler.IsResponsibleFor(t) || !handler.IsValidTarget(t))
                {
                    continue;
                }

                valid = true;
                break;
            }

            if (!valid)
            {
                continue;
            }

            targetList.Add(t);
        }

        return targetList.ToArray();
    }

    private float targetPriority(ICharacterTarget t)
    {
        // Highest priority among responsible handlers; float.MinValue when no handler is
        // responsible.
        var priority = float.MinValue;
        foreach (ITargetHandler handler in targetHandlers)
        {
            if(!handler.IsResponsibleFor(t))
            {
                continue;
            }
            
            var p = handler.GetPriority(t);
            if (p >= priority)
            {
                priority = p;
            }
        }

        return priority;
    }

    private ITargetHandler HandlerForTarget(ICharacterTarget t)
    {
        ITargetHandler targetHandler = null;
        var priority = float.MinValue;
        foreach (ITargetHandler handler in targetHandlers)
        {
            if (!handler.IsResponsibleFor(t))
            {
                continue;
            }

            var p = handler.GetPriority(t);
            // Strict comparison keeps the first handler with the highest priority; returns null if
            // no handler is responsible or all report float.MinValue.
            if (p <= priority)
            {
                continue;
            }

            targetHandler = handler;
            priority = p;
        }

        return targetHandler;
    }

    private void Update()
    {
        if (CurrentTarget != null && !CurrentTarget.Equals(null) && currentTargetGO != null &&
            currentTargetGO.activeInHierarchy)
        {
            handleTarget(CurrentTarget);
        }
        else
        {
            // Runs a default-radius search every frame while there is no live target.
            ReEvaluateTarget();
        }
        
        var buffFactor = BuffAccounting?.ReadBuffProduct(BuffType.Speed, 1) ?? 1;
        // Running adds 2 before the Speed buff multiplies: factor 0.6, running and buff 1.5 give
        // (0.6 + 2) × 1.5 = 3.9.
        pathfinder.MaxSpeed = (movementSpeedFactor + (IsRunning ? 2 : 0)) * buffFactor;
    }

    public void ReEvaluateTarget(float radius = -1)
    {
        if (!Autonomous)
        {
            return;
        }

        var target = mostImportantTarget(radius);
        // Under a filter a null result means nothing better was nearby, so the current target is
        // kept; without a filter null clears the target.
        if (target != null || -1f == filterPriorityBelow)
        {
            CurrentTarget = target;
        }
    }

    private void die()
    {
        if (deathSound != null)
        {
            GameObjectSingleton<SoundSpawner>.Instance.PlaySound(deathSound, myTransform.position);
        }

        clearTarget();
        Destroy(gameObject);
    }

    //evaluate which action to take based on active target
    private void handleTarget(ICharacterTarget target)
    {
        ITargetHandler h = HandlerForTarget(target);
        if (h == null)
        {
            return;
        }

        if (!h.IsValidTarget(target))
        {
            clearTarget();
            return;
        }

        h.Handle(target);
        var limitTarget = target as ILimitedCharacterTarget;
        // Moves this character's claim from the previous limited target to the new one only when
        // they differ, so repeated handling of one target claims once.
        if (limitTarget != lastTargetLimit)
        {
            lastTargetLimit?.Claimers.Remove(this);
            limitTarget?.Claimers.Add(this);
        }

        lastTargetLimit = limitTarget;
    }

    private void clearTarget()
    {
        lastTargetLimit?.Claimers.Remove(this);
        lastTargetLimit = null;
        CurrentTarget = null;
        currentTargetGO = null;
    }

    public void MoveTowardsTarget(ICharacterTarget target)
    {
        MoveTowards(target.Position);
    }

    public void MoveTowards(Vector3 positon)
    {
        // Destinations within 0.1 units of the current one are ignored, so per-frame calls do not
        // keep resetting the path.
        if (Vector2.Distance(pathfinder.destination, positon) <= 0.1f)
        {
            return;
        }

        pathfinder.CanMove = true;
        pathfinder.destination = positon;
        var distance = Vector2.Distance(pathfinder.destination, myTransform.position);
        // Repath interval is the time to cover half the distance, clamped to 0.5 to 5 seconds: 12
        // units at speed 2 gives 3 s, 1 unit gives 0.25, raised to 0.5.
        pathfinder.RepathRate = Mathf.Clamp(distance / 2f / pathfinder.MaxSpeed, 0.5f, 5f);
    }

    public Vector3 ChooseRandomTargetPosition()
    {
        randomTargetPosition = PathfindingHelper.ClosestPosition(myTransform.position + new Vector3(
            Random.Range(-10f, 10f), Random.Range(-10f, 10f), 0));
        return randomTargetPosition;
    }

    public void MoveTowardsRandomTarget()
    {
        MoveTowards(randomTargetPosition);
    }

    public void Stay()
    {
        pathfinder.CanMove = false;
    }

    public void Hide()
    {
        // Parks the character far away and disables the pathfinder, which makes IsVisible false.
        myTransform.position = Vector3.one * 1000;
        pathfinder.enabled = false;
    }

    public void Show()
    {
        pathfinder.enabled = true;
    }

    public bool IsVisible => pathfinder != null && !pathfinder.Equals(null) && pathfinder.enabled;
}
