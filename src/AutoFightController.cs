/*
 * Every frame, sends a nearby enemy to FightHandler as a secondary attack, as long as no disable
 * lock is held. A coroutine started in OnEnable waits one interval and then rescans every
 * defaultCheckInterval seconds. Each scan stores the result in CurrentlyFacedEnemy, which Update
 * reads. The search starts with a circle of radius at most 2 and doubles it while it is smaller
 * than the weapon range.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AutoFightController : MonoBehaviour
{
    private FightHandler fighthHandler;
    [SerializeField]
    private float defaultCheckInterval = 0.1f;
    private CharacterBehaviour myCharacter;
    [SerializeField]
    private LayerMask targetLayer;
    private readonly Collider2D[] allocedCollider2Ds = new Collider2D[50];
    private Transform myTransform;

    /// <summary>
    /// Any object added here pauses automatic attacks until that object is removed again.
    /// </summary>
    public HashSet<object> DisableLocks {get;} = new HashSet<object>();

    private void Awake()
    {
        fighthHandler = GetComponent<FightHandler>();
        myCharacter = GetComponent<CharacterBehaviour>();
        myTransform = transform;
    }

    public IEnemy CurrentlyFacedEnemy { get; private set; }

    private void OnEnable()
    {
        StartCoroutine(checkRoutine());
    }

    private IEnumerator checkRoutine()
    {
        WaitForSeconds wait = new WaitForSeconds(defaultCheckInterval);

        yield return wait;

        while (true)
        {
            findNewTarget();
            yield return wait;
        }
    }

    private void findNewTarget()
    {
        // The target is cleared first, so every early return leaves the character with no
        // automatic target.
        CurrentlyFacedEnemy = null;

        var lootable = myCharacter.CurrentTarget as ProgressLootable;

        // Scanning continues only while no lootable is being opened. It is also skipped when the
        // character already targets an enemy directly.
        if (lootable == null || !lootable.IsOpeningRightNow)
        {
            if (myCharacter.CurrentTarget is IEnemy)
            {
                return;
            }

            var weapon = myCharacter.Character.Stats.WeaponItemSlot;

            if (weapon != null)
            {
                CurrentlyFacedEnemy = findMostImportantEnemy(weapon.Range);
                return;
            }
        }
    }

    private void Update()
    {
        // Equals(null) catches a destroyed Unity object behind the interface reference, which the
        // plain null check does not.
        if (CurrentlyFacedEnemy == null || CurrentlyFacedEnemy.Equals(null) || CurrentlyFacedEnemy.IsCompletelyDamaged)
        {
            return;
        }

        if (DisableLocks.Count > 0)
        {
            return;
        }

        // IsSecondary is true only for the length of this Handle call.
        fighthHandler.IsSecondary = true;

        fighthHandler.Handle(CurrentlyFacedEnemy);

        fighthHandler.IsSecondary = false;
    }

    private IEnemy findMostImportantEnemy(float weaponRange)
    {
        Vector3 c = myTransform.position;
        // Example: a weapon range of 9 scans radii 2, 4 and 8, then stops at 16. A range of 1.5
        // scans once at 1.5, because the do-while loop always runs at least once.
        float range = Mathf.Min(2f, weaponRange);
        IEnemy targetedEnemy = null;

        do
        {
            // The fixed buffer holds 50 colliders, and any overlaps beyond that are dropped.
            int overlaps = Physics2D.OverlapCircleNonAlloc(c, range, allocedCollider2Ds, targetLayer);
            float lootPriority = -1f;

            for (int i = 0; i < overlaps; i++)
            {
                var enemy = allocedCollider2Ds[i].GetComponent<IEnemy>();

                if (enemy == null || enemy.Equals(null))
                {
                    continue;
                }

                var priority = fighthHandler.GetPriority(enemy);

                // Enemies with priority 0 are skipped. Among the rest, the highest priority wins,
                // and on a tie the first one found is kept.
                if (priority > lootPriority && priority != 0)
                {
                    targetedEnemy = enemy;
                    lootPriority = priority;
                }
            }

            if (targetedEnemy != null)
            {
                return targetedEnemy;
            }

            range *= 2f;
        } while (range < weaponRange);

        return null;
    }
}
