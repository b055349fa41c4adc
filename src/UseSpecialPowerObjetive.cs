/*
 * Objective that counts uses of special powers. On start it subscribes to the usable of each
 * SpecialPowerSlotProxy in the scene that has one. Each use adds one to a counter under memoryKey
 * in the objective's memory. TrackedProgress reads that counter back, or 0 without memory, and
 * cleanUpImpl detaches the same usables.
 */
using System.Linq;
using UnityEngine;

public class UseSpecialPowerObjetive : AbstractObjectiveDefinition
{
    [SerializeField]
    private string memoryKey = "useSpecialPower";

    private Usable[] usables;

    public override float TrackedProgress => memory?.RememberLong(memoryKey, 0L) ?? 0;

    protected override string formatDescription(string input)
    {
        // {{quantity}} takes apb and {{scope}} the text for scope; both are base-class members.
        input = input.Replace("{{quantity}}", apb.ToString());
        input = input.Replace("{{scope}}", scopeString(scope));
        return input;
    }

    protected override void startImpl()
    {
        // Slots without a usable are skipped. The array is kept for cleanup, so usables that
        // appear after start are not tracked.
        usables = FindObjectsOfType<SpecialPowerSlotProxy>().Where((SpecialPowerSlotProxy t) => t.Slot.MyUsable != null).Select((SpecialPowerSlotProxy t) => t.Slot.MyUsable).ToArray();
        foreach (Usable usable in usables)
        {
            usable.WasUsed += EnergyUsed;
        }

        startScope(memoryKey);
    }

    private void EnergyUsed(Usable usable)
    {
        if (Active && !Completed)
        {
            // With no progress recorded yet, the scope is started again before the first
            // increment.
            if (Progress == 0f)
            {
                startScope(memoryKey);
            }

            memory.Increase(memoryKey, 1L);
            // Completed is checked after the increment, so the use that reaches the goal completes
            // the objective at once.
            if (Completed)
            {
                InjectCompleted();
            }

            notifiyAboutProgress();
        }
    }

    protected override void cleanUpImpl()
    {
        foreach (Usable usable in usables)
        {
            usable.WasUsed -= EnergyUsed;
        }
    }
}
