/*
 * Keeps a per-wave budget of refills for one power slot and pays them out as tokens. Awake takes
 * the slot from SpecialPowerSlotProxy and hooks its usable's used and finished events, moving the
 * hooks whenever the slot's usable changes. It also hooks wave start, which resets the budget to
 * RefreshesPerDay. Each time the usable finishes while refills remain, a percentage of its cost is
 * added to the slot's energy and the count drops by one. The static helpers find the refiller for
 * an energy type and hand extra single refreshes to randomly chosen slots.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class EnergyRefiller : MonoBehaviour
{
    [SerializeField]
    private int RefreshesPerDay;
    [SerializeField]
    private float refillAmountInPercent;
    /// <summary>
    /// False between the usable's WasUsed and OnFinishedUsing events, and true otherwise.
    /// </summary>
    private bool usableIsFinished = true;
    private int currentRefreshesRemaining;
    private RAGameManager gameManager;
    private PowerSlot slot;

    public float RefillAmountInPercent
    {
        get => refillAmountInPercent;
        set => refillAmountInPercent = value;
    }

    public int CurrentRefreshesRemaining => currentRefreshesRemaining;
    public bool UsableIsFinished => usableIsFinished;

    public PowerSlot Slot => slot;

    public event Action<int> OnUpdatedRefreshCount;

    public void IncreaseDailyRefreshes(int amount)
    {
        RefreshesPerDay += amount;
    }

    public void ScheduleSingleRefresh()
    {
        // With no daily budget the count grows without limit; otherwise it is capped at
        // RefreshesPerDay, or one more while the usable is busy because its pending finish will
        // consume one. With RefreshesPerDay 2, a count of 2 and a busy usable, the count becomes 3
        // and falls back to 2 on finish.
        if (RefreshesPerDay <= 0)
        {
            currentRefreshesRemaining++;
        }
        else
        {
            currentRefreshesRemaining = Mathf.Clamp(currentRefreshesRemaining + 1, 0, usableIsFinished? RefreshesPerDay : RefreshesPerDay + 1 );
        }
        // When the count has just gone from 0 to 1 and the usable is idle, the refill is paid at
        // once by running the finish handler, which consumes that refresh.
        if (currentRefreshesRemaining == 1 && usableIsFinished && slot != null && slot.MyUsable != null)
        {
            UsableFinishedUsing(slot.MyUsable);
        }
    }

    void Awake()
    {
        SpecialPowerSlotProxy spsp = GetComponent<SpecialPowerSlotProxy>();
        slot = spsp.Slot;
        currentRefreshesRemaining = RefreshesPerDay;
        // A null old usable means this call only subscribes.
        setup(null, slot.MyUsable);
        slot.UsableChanged += setup;
        gameManager = RAGameManager.FindInstance();
        gameManager.WaveStarted += StartWave;
    }

    void setup(Usable oldUsable, Usable newUsable)
    {
        if (oldUsable != null)
        {
            oldUsable.WasUsed -= UsableUsed;
            oldUsable.OnFinishedUsing -= UsableFinishedUsing;
        }
        if (newUsable != null)
        {
            newUsable.WasUsed += UsableUsed;
            newUsable.OnFinishedUsing += UsableFinishedUsing;
        }
    }

    void OnDestroy()
    {
        if (gameManager != null)
        {
            gameManager.WaveStarted -= StartWave;
        }

        if (slot == null)
        {
            return;
        }
        slot.UsableChanged -= setup;
        if (slot.MyUsable != null)
        {
            slot.MyUsable.WasUsed -= UsableUsed;
            slot.MyUsable.OnFinishedUsing -= UsableFinishedUsing;
        }
    }

    void StartWave(int waveNum)
    {
        usableIsFinished = true;
        // Each wave overwrites the count, so leftover or extra scheduled refreshes do not carry
        // over.
        currentRefreshesRemaining = RefreshesPerDay;
        OnUpdatedRefreshCount?.Invoke(currentRefreshesRemaining);
    }

    void UsableUsed(Usable obj)
    {
        usableIsFinished = false;
    }

    void UsableFinishedUsing(Usable obj)
    {
        // With no refreshes left, finishing only marks the usable idle.
        if (currentRefreshesRemaining > 0)
        {
            Refill(obj);
            currentRefreshesRemaining--;
            OnUpdatedRefreshCount?.Invoke(currentRefreshesRemaining);
        }
        usableIsFinished = true;
    }

    void Refill(Usable obj)
    {
        if (RefillAmountInPercent <= 0)
        {
            return;
        }
        var cost = obj.RequiredAmountOfTokens;
        if (obj is TickingAutoUsable tickingAutoUsable)
        {
            // Ticking auto usables are refilled relative to the slot's maximum capacity instead of
            // their per-use cost.
            cost = tickingAutoUsable.MaxCapacityOfAssignedPowerSlot;
        }
        // The product is truncated: cost 30 at 0.5 gives 15, while cost 7 at 0.25 gives 1.
        slot.EnergyTypeToUse.AddTokens((int)(cost * RefillAmountInPercent));
    }

    public static EnergyRefiller FindEnergyFillerForEnergy(EnergyType energy)
    {
        // Returns the refiller on the first proxy whose energy matches, or null when no proxy
        // matches or it carries no EnergyRefiller.
        SpecialPowerSlotProxy spsp = FindObjectsOfType<SpecialPowerSlotProxy>().FirstOrDefault(t =>
            t.EnergyTypeToUse == energy);
        return spsp != null ? spsp.GetComponent<EnergyRefiller>() : null;
    }

    public static void FindAndRefreshSlots(int amountOfSlots, List<Usable> blacklist = null)
    {
        PowerSlot[] unlockedSlotsWithUsables = GameObjectSingleton<SpecialPowerSlotManager>.Instance.Slots.Where(t => t.IsUnlocked && t.MyUsable != null && (blacklist == null || !blacklist.Contains(t.MyUsable))).ToArray();
        if (unlockedSlotsWithUsables.Length == 0)
        {
            return;
        }
        // Slots that have used up their refreshes and whose energy is not full come first in
        // random order, followed by the rest in random order.
        var sortedSlots = unlockedSlotsWithUsables.Where(t => FindEnergyFillerForEnergy(t.EnergyTypeToUse).CurrentRefreshesRemaining == 0).Where(t => t.EnergyTypeToUse.AvailableTokens != t.EnergyTypeToUse.MaxAmount).ToList();
        sortedSlots.Shuffle();
        var invalidSlots = unlockedSlotsWithUsables.Where(t => !sortedSlots.Contains(t)).ToList();
        invalidSlots.Shuffle();
        sortedSlots.AddRange(invalidSlots);

        // Asking for more slots than exist fills every slot once; zero or negative does nothing.
        // Slots sharing an energy type resolve to the same refiller, which is then scheduled once
        // per such slot.
        int toFill = Mathf.Min(amountOfSlots, sortedSlots.Count);
        for (int i = 0; i < toFill; i++)
        {
            var energyFiller = FindEnergyFillerForEnergy(sortedSlots[i].EnergyTypeToUse);
            if (energyFiller != null)
            {
                energyFiller.ScheduleSingleRefresh();
            }
        }
    }
}
