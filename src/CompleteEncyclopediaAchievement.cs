using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class CompleteEncyclopediaAchievement : AbstractAchievement
{
    [SerializeField]
    private EncyclopediaPersistency persistency;

    [SerializeField]
    private EncyclopediaCategory[] categories;

    private List<IEncyclopediaEntry> lockedEntries;

    protected override void OnEnable()
    {
        base.OnEnable();

        lockedEntries = categories.SelectMany(t => t.Contents).ToList();
        var entriesToRemove = new List<IEncyclopediaEntry>();
        foreach (var l in lockedEntries)
        {
            if (persistency.IsUnlocked(l))
            {
                entriesToRemove.Add(l);
            }
        }
        lockedEntries.RemoveAll(t => entriesToRemove.Contains(t));

        persistency.OnUnlockStateChanged += OnUnlockStateChanged;
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        if (persistency != null)
        {
            persistency.OnUnlockStateChanged -= OnUnlockStateChanged;
        }
    }

    private void OnUnlockStateChanged(IEncyclopediaEntry entry, EncyclopediaUnlockState state)
    {
        if (state >= EncyclopediaUnlockState.Unlocked)
        {
            if (lockedEntries.Contains(entry))
            {
                lockedEntries.Remove(entry);
            }
            CheckAchievement();
        }
    }

    public override void CheckAchievement()
    {
        if (lockedEntries.Count == 0)
        {
            Unlocked = true;
        }
    }
}
