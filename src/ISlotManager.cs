using System;

/// <summary>
/// Manages an array of slots holding class equipables and unlocks them one at a time. It exposes
/// the next slot's cost, the next locked slot, slot counts, an unlock event and Clear.
/// </summary>
public interface ISlotManager<TSlotType, TContentType>
    where TSlotType : ISlot<TContentType>, new()
    where TContentType : class, IEquipable
{
    TSlotType[] Slots { get; }
    int NextSlotCost { get; }
    int NumSlots { get; }
    int UnlockedSlotCount { get; }
    TSlotType NextLockedSlot { get; }

    event Action<TSlotType> OnSlotUnlocked;
    void Clear();

    void UnlockNextSlot();
}
