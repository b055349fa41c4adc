/*
 * Counts target areas the player has visited. Starting subscribes to WasVisited on every
 * TargetArea present. Each visit adds one to the counter stored under the fixed key "MoveAreas",
 * and completion is checked after the increase. Cleanup unsubscribes from the same array.
 */
using System;
using UnityEngine;

public class MoveToAreaObjective : AbstractObjectiveDefinition
{
    private const string memoryKey = "MoveAreas";
    private TargetArea[] targetAreas;

    public override float TrackedProgress
    {
        get
        {
            return memory == null ? 0 : memory.RememberLong(memoryKey);
        }
    }

    protected override string formatDescription(string input)
    {
        input = input.Replace("{{quantity}}", Quantity.ToString());
        input = input.Replace("{{scope}}", scopeString(scope));
        return input;
    }

    protected override void startImpl()
    {
        // A snapshot, so areas created after start are not counted.
        targetAreas = FindObjectsOfType<TargetArea>();
        foreach (TargetArea targetArea in targetAreas)
        {
            targetArea.WasVisited += OnVisiting;
        }

        startScope(memoryKey);
    }

    /// <summary>
    /// A TargetArea raises WasVisited once and then destroys itself, so each area adds at most one.
    /// </summary>
    private void OnVisiting()
    {
        if (!Active)
        {
            return;
        }

        if (Completed)
        {
            return;
        }

        // With no progress yet, the scope is started again under the same key before counting.
        if (Progress == 0)
        {
            startScope(memoryKey);
        }

        memory.Increase(memoryKey, 1);

        if (Completed)
        {
            InjectCompleted();
        }
        notifiyAboutProgress();
    }

    protected override void cleanUpImpl()
    {
        foreach (TargetArea targetArea in targetAreas)
        {
            targetArea.WasVisited -= OnVisiting;
        }
    }
}
