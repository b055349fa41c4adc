/*
 * Scores and collects item containers for one character. Containers already looted are remembered
 * and become invalid. Priority favours near containers with few enemies around, armor only while
 * the character wears none, and health utility items by how hurt the character is. Handling walks
 * to the nearest pathfinding position and picks up once close enough.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class LootHandler : AbstractTargetHandler<AbstractItemContainer>
{
    [SerializeField] private LayerMask enemyLayerMask;
    
    private bool HasWeapon => CharacterResponsibleFor.Character.Stats.WeaponItemSlot != null;
    private bool HasArmor => CharacterResponsibleFor.Character.Stats.ArmorSlot != null;
    
    private readonly HashSet<AbstractItemContainer> lootedContainers = new HashSet<AbstractItemContainer>();
    /// <summary>
    /// A fixed buffer of 10, so at most 10 colliders are counted per threat check.
    /// </summary>
    private readonly Collider2D[] overlapAlloc = new Collider2D[10];

    Bounds collBounds;

    private void Start()
    {
        // Bounds are read once here; only their size is used later, as the pickup distance.
        collBounds = GetComponent<Collider2D>().bounds;
    }
    

    protected override bool IsValidTargetImpl(AbstractItemContainer target)
    {
        return ReachabilityExtension.IsReachableFrom(CharacterResponsibleFor.Position, target.Position) && !lootedContainers.Contains(target);
    }

    protected override float GetPriorityImpl(AbstractItemContainer target)
    {
        var item = target.ContainedItem;
        float nearness = nearnessScore(target);

        var threat = threatFactor(target);

        switch (item)
        {
            case ArmorInstance _:
            {
                float val = nearness * threat;

                // Once armor is worn, any armor container gets a flat 0.1.
                return !HasArmor ? val : 0.1f;
            }
            case UtilityInstance utilityInstance:
            {
                float val = nearness * threat;

                val *= evaluteUtilityItem(utilityInstance);
                    
                return val;
            }
            // Any other item kind scores 0.
            default:
                return 0f;
        }
    }

    private float evaluteUtilityItem(UtilityInstance item)
    {
        float remainingHealthPercentage = CharacterResponsibleFor.Character.Stats.RemainingHealthPercentage;
        // Below 20% health a healing item scores 10; otherwise, at 50% health, (1 − 0.5) × 0.1 =
        // 0.05; items that do not boost health score 0.
        if (remainingHealthPercentage < 0.2f && item.UtilityItemType.BoostedStats.Contains(StatType.Health))
        {
            return 10;
        }

        if (item.UtilityItemType.BoostedStats.Contains(StatType.Health))
        {
            return (1f - remainingHealthPercentage) * 0.1f;
        }

        return 0;
    }

    float threatFactor(AbstractItemContainer target)
    {
        // The search radius is three times the container's own circle radius; clearing the buffer
        // first keeps entries from earlier calls out.
        var v = target.GetComponent<CircleCollider2D>().radius * 3f;
        for (int index = 0; index < overlapAlloc.Length; index++)
        {
            overlapAlloc[index] = null;
        }
        var numEnemiesInRange = Physics2D.OverlapCircleNonAlloc(target.Position, v, overlapAlloc, enemyLayerMask.value);
        var countedEnemiesInRange = 0;
        for (var index = 0; index < numEnemiesInRange; index++)
        {
            var c = overlapAlloc[index];
            if (c != null && c.GetComponents<IEnemy>().Length > 0)
            {
                countedEnemiesInRange++;
            }
        }

        // Two enemies nearby give 0.5; none gives 1.
        if (countedEnemiesInRange == 0)
        {
            return 1f;
        }
        return 1f / countedEnemiesInRange;
    }

    protected override void HandleImpl(AbstractItemContainer target)
    {
        if (target == null)
        {
            return;
        }

        var point = PathfindingHelper.ClosestPosition(target.Position);
        var dist = Vector2.Distance(point, CharacterResponsibleFor.Position);
        var inner = 5f;
        // The character runs only for the last 5 units.
        if (dist < inner)
        {
            CharacterResponsibleFor.IsRunning = true;
        }
        CharacterResponsibleFor.MoveTowards(point);

        if (dist < Mathf.Max(collBounds.size.x, collBounds.size.y))
        {
            var item = target.PickUpItem();
            item?.Equip(CharacterResponsibleFor);
            // A container stays lootable only if its item has more than one use left; a null
            // pickup also marks it looted.
            if (!(item is IMultiusePickup {RemainingUses: > 1}))
            {
                lootedContainers.Add(target);
            }
        }
    }
}
