/*
 * Asset holding a fixed number of slots (numSlots, default 9). They are rebuilt as fresh instances
 * whenever the asset is enabled or Clear is called. Slots unlock in order: UnlockNextSlot unlocks
 * the first locked slot and raises OnSlotUnlocked with it.
 */
using System;
using System.Linq;
using UnityEngine;

public abstract class GenericSlotManager<TSlotType, TContentType> : ScriptableObject, ISlotManager<TSlotType, TContentType>
  where TSlotType : ISlot<TContentType>, new()
  where TContentType : class, IEquipable
{

  [SerializeField]
  int numSlots = 9;

  public TSlotType[] Slots { get; private set; }

  public abstract int NextSlotCost { get; }

  public int NumSlots
  {
    get
    {
      return numSlots;
    }
  }

  public int UnlockedSlotCount
  {
    get
    {
      return Slots.Where(t => t.IsUnlocked).ToArray().Length;
    }
  }

  public TSlotType NextLockedSlot
  {
    get
    {
      // Relies on unlocked slots forming a prefix: with 3 of 9 unlocked this returns Slots[3], and
      // it returns default once all slots are unlocked.
      if (UnlockedSlotCount < NumSlots)
        return Slots[UnlockedSlotCount];

      return default(TSlotType);
    }
  }

  public event Action<TSlotType> OnSlotUnlocked;

  void OnEnable()
  {
    Clear();
  }

  public void Clear()
  {
    Slots = new TSlotType[NumSlots];
    for (int i = 0; i < Slots.Length; i++)
      Slots[i] = new TSlotType();
  }

  public void UnlockNextSlot()
  {
    // Does nothing once every slot is unlocked.
    if (UnlockedSlotCount >= Slots.Length)
      return;

    var firstLockedSlot = Slots.FirstOrDefault(t => !t.IsUnlocked);
    if (firstLockedSlot == null)
      return;

    firstLockedSlot.Unlock();

    if (OnSlotUnlocked != null)
      OnSlotUnlocked(firstLockedSlot);
  }
}
