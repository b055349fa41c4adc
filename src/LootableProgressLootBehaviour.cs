/*
 * Drives a character to a ProgressLootable and runs its unlock. It walks to the nearest reachable
 * point, starts the unlock on first arrival and continues it on later calls until the target is
 * looted. The target position is cached so the closest-position lookup runs only when the target
 * changes.
 */
using UnityEngine;

public class LootableProgressLootBehaviour : AbstractTargetHandler<ProgressLootable>
{
    private ProgressLootable lastTarget;
    private ProgressLootable lastReachedTarget;
    [SerializeField] private LayerMask enemyLayerMask;
    private Vector3 lastTargetPosition;

    protected override float GetPriorityImpl(ProgressLootable target)
    {
        return float.MaxValue;
    }

    protected override void HandleImpl(ProgressLootable target)
    {
        if (target == null)
        {
            return;
        }

        Vector3 targetPosition = lastTargetPosition;

        if (target != lastTarget)
        {
            targetPosition = PathfindingHelper.ClosestPosition(target.Position);
            lastTargetPosition = targetPosition;
        }

        lastTarget = target;

        var distance = Vector3.Distance(targetPosition, CharacterResponsibleFor.Position);
        
        if(distance < 5f)
        {
            CharacterResponsibleFor.IsRunning = true;
        }

        CharacterResponsibleFor.MoveTowards(targetPosition);
        CharacterResponsibleFor.IsRunning = true;

        // Within 0.4 units the character counts as arrived. The first arrival starts the unlock
        // and returns, and later calls continue it; clearing lastReachedTarget after looting lets
        // the same object be started again.
        if (distance < 0.4f)
        {
            if (lastReachedTarget != target)
            {
                target.StartUnlock(CharacterResponsibleFor);
                lastReachedTarget = target;

                return;
            }

            target.ContinueUnlock();
            if (target.WasLootet)
            {
                lastReachedTarget = null;
            }
        }
    }

    protected override void QuitImpl(ProgressLootable target)
    {
        target.HandlingQuittedBy(CharacterResponsibleFor);
        // Clearing the reached target makes a later return to the same lootable call StartUnlock
        // again.
        lastReachedTarget = null;
    }

    protected override bool IsValidTargetImpl(ProgressLootable target)
    {
        // A target is valid only while unlooted, opened by command and claimed by this character.
        return (!target.WasLootet && !target.WasLootet && target.OpenCommand && target.CurrentLooter == CharacterResponsibleFor);
    }
}
