/*
 * Unlocks once every special power in SpecialPowerSlotManager's slots has been used at least once
 * within one wave. At each wave start SetupUsables unsubscribes from the old usables, clears both
 * lists and rebuilds from the slots, so uses from earlier waves are forgotten. UsableUsed records
 * each distinct usable once and checks after each new one.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class UseAllSpecialPowersAchievement : AbstractAchievement
{
    /// <summary>
    /// Usables subscribed to for the current wave; usedUsables holds those used so far, without
    /// duplicates.
    /// </summary>
    private readonly List<Usable> usables = new List<Usable>();
    private readonly List<Usable> usedUsables = new List<Usable>();
    
    private SpecialPowerSlotManager powerSlotManager;
    private RAGameManager gameManager;
    
    protected override void OnEnable()
    {
        base.OnEnable();

        // Builds the list on enable as well, so uses before the first wave start are tracked.
        SetupUsables();
        
        gameManager = RAGameManager.FindInstance();
        gameManager.WaveStarted += WaveStarted;
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        
        ClearCurrentUsables();

        if (gameManager != null)
        {
            gameManager.WaveStarted -= WaveStarted;
        }
    }

    private void SetupUsables()
    {
        ClearCurrentUsables();

        powerSlotManager = GameObjectSingleton<SpecialPowerSlotManager>.Instance;
        
        usables.Clear();
        // Slots without a usable are dropped, so they don't count toward the required total.
        usables.AddRange(powerSlotManager.Slots.Select(t => t.MyUsable).Where(u => u != null));

        foreach (var usable in usables)
        {
            if (usable != null)
            {
                usable.WasUsed += UsableUsed;   
            }
        }
    }

    private void ClearCurrentUsables()
    {
        foreach (var usable in usables)
        {
            if (usable != null)
            {
                usable.WasUsed -= UsableUsed;   
            }
        }
        
        usables.Clear();
        usedUsables.Clear();
    }

    private void WaveStarted(int wave)
    {
        SetupUsables();
    }

    private void UsableUsed(Usable usable)
    {
        // Repeated uses of the same power are ignored, so the count tracks distinct powers.
        if (usedUsables.Contains(usable))
        {
            return;
        }
        
        usedUsables.Add(usable);
        CheckAchievement();
    }

    public override void CheckAchievement()
    {
        // Example: with three powers, using A, A, then B gives 2 of 3; using C then reaches 3 and
        // unlocks.
        if (usedUsables.Count >= usables.Count)
        {
            Unlocked = true;
        }
    }
}
