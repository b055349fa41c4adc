/*
 * Item slot manager whose next unlock price is n × 40 × 1.05^n for n unlocked slots, rounded to
 * the nearest ten; n = 3 gives 138.9, which becomes 140.
 */
using System.Linq;
using UnityEngine;

public class BaseItemSlotManager : GenericSlotManager<BaseItemSlot, BaseItemDefinition>
{
  public override int NextSlotCost
  {
    get
    {
      var unlockedSlots = Slots.Count(s => s.IsUnlocked);
      var float_cost = unlockedSlots * 40 * (Mathf.Pow(1.05f, unlockedSlots));
      var int_cost = Mathf.RoundToInt(float_cost / 10f) * 10;
      return int_cost;
    }
  }
}
