/*
 * Scores, validates and fights IEnemy targets for one character, using the weapon in its weapon
 * slot. Priority combines nearness, a doubling when the weapon could hit right now, and the
 * enemy's own priority. Handling runs fightPosition, which first moves the character (unless
 * IsSecondary) to get a ranged shot or close in for melee, then attacks when in range. Ranged line
 * of sight is a circle cast from the muzzle with the bullet's radius, made through SightCheck
 * while ignoring the character's own colliders gathered in Start.
 */
using System;
using BitStrap;
using UnityEngine;

public class FightHandler : AbstractTargetHandler<IEnemy>
{
    [SerializeField] private LayerMask sightCheckLayerMask;
    [SerializeField] private Transform muzzleTransform;
    private Transform lastBulletPrefab;

    private void Start()
    {
        // Own colliders are excluded from sight casts so a cast does not stop on the shooter.
        myColliders = GetComponentsInChildren<Collider2D>();
    }


    /// <summary>
    /// Scales the threat in enemyThreatLevel; the default of 1 leaves it unchanged.
    /// </summary>
    public int EnemyPriorityMultiplier { get; set; } = 1;
    /// <summary>
    /// A secondary fighter never moves itself in fightPosition, and its ranged attacks use a
    /// shifting modifier of 0.5 instead of 1.
    /// </summary>
    public bool IsSecondary { get; set; }


    protected override bool IsValidTargetImpl(IEnemy target)
    {
        // Enemies with no priority or that are fully damaged are rejected, as is every enemy while
        // no weapon is equipped.
        if (target.Priority <= 0f || target.IsCompletelyDamaged)
        {
            return false;
        }

        if (CharacterResponsibleFor.Character.Stats.WeaponItemSlot == null)
        {
            return false;
        }

        if (!ReachabilityExtension.IsReachableFrom(CharacterResponsibleFor.Position, ((ICharacterTarget)target).Position))
        {
            return false;
        }

        return true;
    }

    protected override float GetPriorityImpl(IEnemy target)
    {
        if (CharacterResponsibleFor.Character.Stats.WeaponItemSlot == null)
        {
            return 0f;
        }

        return enemyThreatLevel(target);
    }


    private float enemyThreatLevel(IEnemy target)
    {
        // Worked: at distance 5, in range and in sight, 2.07 × 2 ≈ 4.14, and 4.14^1.2 ≈ 5.5, which
        // is then multiplied by the enemy priority and EnemyPriorityMultiplier.
        return Mathf.Pow(nearnessScoreBasedOnWeapon(target), 1.2f) * target.Priority * EnemyPriorityMultiplier;
    }


    /// <summary>
    /// Same curve as nearnessScore, doubled when the target is within weapon range and either the
    /// weapon is melee or a shot has line of sight; a ranged weapon without sight keeps the plain
    /// score.
    /// </summary>
    private float nearnessScoreBasedOnWeapon(ICharacterTarget target)
    {
        var w = CharacterResponsibleFor.Character.Stats.WeaponItemSlot;
        var distToTarget = distanceToTarget(target);
        var nearnessScore = Mathf.Pow(1f / distToTarget * 10f, 1.05f);
        var inRange = distToTarget <= w.Range;
        if (inRange)
        {
            // Melee weapons count as able to hit anywhere within range.
            if (!isRangedWeapon(w) || isInSight(target))
            {
                return nearnessScore * 2f;
            }
        }
        return nearnessScore;
    }


    protected override void HandleImpl(IEnemy target)
    {
        WeaponInstance w = CharacterResponsibleFor.Character.Stats.WeaponItemSlot;
        var rangedWeaponCouldHit = isRangedWeapon(w) && isInSight(target);

        fightPosition(target.Position, rangedWeaponCouldHit);
    }

    public Vector2 LastFoughtPosition { get; private set; }
    public float LastFightTime { get; private set; }

    public Transform MuzzleTransform => muzzleTransform;


    /// <summary>
    /// Called from HandleImpl and directly from outside, with rangedWeaponCouldHit computed by the
    /// caller.
    /// </summary>
    public void fightPosition(Vector3 targetPos, bool rangedWeaponCouldHit)
    {
        WeaponInstance w = CharacterResponsibleFor.Character.Stats.WeaponItemSlot;
        var myRangedWeapon = isRangedWeapon(w);
        if (!IsSecondary)
        {
            // useRanged is false for a melee weapon or a target beyond range; in those cases the
            // character runs toward a random point on a circle of 95% weapon range around the
            // target.
            if (!useRanged(targetPos))
            {
                CharacterResponsibleFor.IsRunning = true;
                CharacterResponsibleFor.MoveTowards(targetPos + RandomExtension.RandomPointOnUnitCircle(w.Range * 0.95f));
            }
            else if (outOfMeleeRange(targetPos) && rangedWeaponCouldHit)
            {
                CharacterResponsibleFor.Stay();
            }
            else if (rangedWeaponCouldHit)
            {
                moveAwayFromTarget(targetPos, w.Range * 0.95f);
            }
        }

        if (w == null)
        {
            return;
        }

        // Attacks only within range, and for ranged weapons only with line of sight.
        if (distanceToTarget(targetPos) <= w.Range
            && (!myRangedWeapon || rangedWeaponCouldHit))
        {
            fightAgainst(targetPos);
        }
    }


    void moveAwayFromTarget(Vector3 target, float range)
    {
        // The offset is not normalised, so the retreat distance is its length times range: a
        // target 1 unit away with range 10 puts the move point 10 units back.
        var dirAway = target - CharacterResponsibleFor.Position;
        CharacterResponsibleFor.MoveTowards(CharacterResponsibleFor.transform.position - (dirAway * range));
    }


    /// <summary>
    /// Position and time are recorded before the weapon check, so LastFightTime updates even with
    /// no weapon. With checkDistance false a ranged weapon fires regardless of distance. Buff sums
    /// are added to 1, so a 0.25 melee buff gives a ×1.25 modifier.
    /// </summary>
    public void fightAgainst(Vector2 pos, bool checkDistance = true)
    {
        LastFoughtPosition = pos;
        LastFightTime = Time.time;
        
        WeaponInstance w = CharacterResponsibleFor.Character.Stats.WeaponItemSlot;
        if (w == null)
        {
            return;
        }

        if (!useRanged(pos, checkDistance))
        {
            w.ExecuteMeleeAttack(CharacterResponsibleFor.Character, pos, 1f + CharacterResponsibleFor.BuffAccounting.ReadBuffSum(BuffType.MeleeDamageModifier));
        }
        else
        {
            var rangedDamageModifier = 1f + CharacterResponsibleFor.BuffAccounting.ReadBuffSum(BuffType.RangedDamageModifier);
            var shiftingModifier = IsSecondary ? 0.5f : 1f;
            w.ExecuteRangedAttack(CharacterResponsibleFor.Character, pos, rangedDamageModifier, shiftingModifier);
        }
    }

    /// <summary>
    /// True only for a ranged weapon and, when checkDistance is set, only within its range.
    /// </summary>
    private bool useRanged(Vector2 pos, bool checkDistance = true)
    {
        WeaponInstance w = CharacterResponsibleFor.Character.Stats.WeaponItemSlot;
        if (w == null)
        {
            return false;
        }

        var isRangedWeapon = this.isRangedWeapon(w);
        if (!checkDistance)
        {
            return isRangedWeapon;
        }
        
        float distance = distanceToTarget(pos);
        var weaponRange = w.Range;
        var inRange = distance <= weaponRange;
        isRangedWeapon &= inRange;
        
        return isRangedWeapon;
    }

    private bool isInSight(ICharacterTarget target)
    {
        var w = CharacterResponsibleFor.Character.Stats.WeaponItemSlot;
        if (w == null)
        {
            return false;
        }

        var info = w.WeaponType.WeaponInformation;
        // Thickness stays 0.01 when the weapon has no bullet prefab or the prefab has no
        // CircleCollider2D; otherwise it is the radius times the prefab's x scale.
        var thickness = 0.01f;
        var bulletPrefab = info.BulletPrefab;
        if (bulletPrefab != null)
        {
            if (lastBulletPrefab != bulletPrefab)
            {
                var bulletSize = bulletPrefab.GetComponent<CircleCollider2D>();
                if (bulletSize != null)
                {
                    thickness = bulletSize.radius * bulletSize.transform.localScale.x;
                }
                cachedBulletRadius = thickness;
            }
            else
            {
                thickness = cachedBulletRadius;
            }
        }

        // JustHitTargetedEnemy makes the check require the specific target to be among the hits.
        return targetInSight(target, w, thickness, info.JustHitTargetedEnemy);
    }


    bool outOfMeleeRange(Vector2 pos)
    {
        WeaponInstance w = CharacterResponsibleFor.Character.Stats.WeaponItemSlot;
        if (w == null)
        {
            return false;
        }

        // A fixed melee distance, independent of the weapon's range.
        const float maxMeleeRange = 2f;
        var distance = distanceToTarget(pos);
        return distance > maxMeleeRange;
    }


    /// <summary>
    /// A weapon counts as ranged purely by having a positive bullet speed.
    /// </summary>
    public bool isRangedWeapon(IWeaponStats weapon)
    {
        return weapon != null && weapon.BulletSpeed > 0f;
    }


    private float cachedBulletRadius = -1;

    bool targetInSight(ICharacterTarget target, WeaponInstance weapon, float bulletRadius,
        bool requiresSpecificTarget)
    {
        var range = weapon.Range;

        if (requiresSpecificTarget && allocCache.Length != 10)
        {
            allocCache = new RaycastHit2D[13];
        }
        else if (!requiresSpecificTarget && allocCache.Length != 3)
        {
            allocCache = new RaycastHit2D[3];
        }

        var mask = sightCheckLayerMask.value;
        // The optional negation mask removes layers from the sight mask, so those layers no longer
        // block the shot.
        if (weapon.WeaponType.WeaponInformation.UseSightCheckNegation)
        {
            mask &= ~(int)weapon.WeaponType.WeaponInformation.SightCheckNegationMask;
        }

        // Up to 10 colliders are gathered when a specific target must be found, otherwise only the
        // first.
        var colls = SightCheck.FirstCollidersInSight(
            requiresSpecificTarget ? 10 : 1,
            target.Position,
            muzzleTransform.position,
            range,
            bulletRadius,
            myColliders,
            ref allocCache, mask);

        if (colls.Count == 0)
        {
            return false;
        }

        // Without the specific-target rule the first collider decides: a non-enemy blocks sight
        // and any enemy counts as sight. With it, the search passes other enemies until it finds
        // the target or a non-enemy collider.
        foreach (var c in colls)
        {
            var getEnemy = c.GetComponent<IEnemy>();
            if (getEnemy == null)
            {
                return false;
            }

            if (!requiresSpecificTarget)
            {
                return true;
            }

            if (getEnemy == target)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Reused across casts to avoid a new array per check; targetInSight resizes it when the mode
    /// changes.
    /// </summary>
    private RaycastHit2D[] allocCache = new RaycastHit2D[3];

    Collider2D[] myColliders = null;
}
