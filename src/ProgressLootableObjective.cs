/*
 * Counts distinct lootables that get looted, optionally narrowed by a definer asset. Starting
 * clears the record of counted lootables and finds every ProgressLootable. It then filters them
 * through the definer when one is set and subscribes to each one's Looted event. Each lootable
 * adds one to the stored counter the first time it is looted; repeat lootings are ignored. Cleanup
 * unsubscribes, skipping entries that were destroyed meanwhile.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ProgressLootableObjective : AbstractObjectiveDefinition
{
    [SerializeField]
    private string memoryKey = "progressLootable";
    [SerializeField]
    private AbstractProgressLootableDefiner definer;

    /// <summary>
    /// Lootables already counted in this run; a linear Contains check guards against counting
    /// twice.
    /// </summary>
    private List<ProgressLootable> allreadyLootedObjectives = new List<ProgressLootable>();
    private ProgressLootable[] progressLootables;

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
        // Cleared on each start, so a restarted objective can count the same lootables again.
        allreadyLootedObjectives.Clear();

        progressLootables = FindObjectsOfType<ProgressLootable>();
        // Without a definer, every lootable in the scene counts. For example, with CrateDefiner
        // only crates count.
        if (definer != null)
        {
            progressLootables = definer.GetProgressLootables(progressLootables);
        }

        foreach (ProgressLootable progressLootable in progressLootables)
        {
            progressLootable.Looted += OnLooted;
        }

        startScope(memoryKey);
    }

    private void OnLooted(ProgressLootable obj)
    {
        if (!Active)
        {
            return;
        }

        if (Completed)
        {
            return;
        }

        // A second Looted event from the same object is dropped.
        if (allreadyLootedObjectives.Contains(obj))
        {
            return;
        }

        if (Progress == 0)
        {
            startScope(memoryKey);
        }

        memory.Increase(memoryKey, 1);

        if (Completed)
        {
            InjectCompleted();
        }

        // Recorded only after counting, so ignored events never enter the list.
        allreadyLootedObjectives.Add(obj);
        notifiyAboutProgress();
    }

    protected override void cleanUpImpl()
    {
        if (progressLootables != null)
        {
            foreach (ProgressLootable progressLootable in progressLootables)
            {
                // Unity's null check skips lootables destroyed since start.
                if (progressLootable != null)
                {
                    progressLootable.Looted -= OnLooted;
                }
            }
        }
    }
}
