/*
 * Unlocks while every slot of slotManager has equipped content. The slots are copied on enable,
 * and an equip change on any of them triggers a full recount.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class UnlockAllItemSlotsAchievement : AbstractAchievement
{
    [SerializeField]
    private BaseItemSlotManager slotManager;

    private List<BaseItemSlot> slots = new List<BaseItemSlot>();

    protected override void OnEnable()
    {
        base.OnEnable();

        slots = slotManager.Slots.ToList();
        foreach (BaseItemSlot slot in slots)
        {
            slot.SlotEquipChanged += OnEquipChanged;
        }
    }

    protected override void OnDisable()
    {
        base.OnDisable();

        if (slots == null)
        {
            return;
        }
        
        foreach (var slot in slots)
        {
            if (slot != null)
            {
                slot.SlotEquipChanged -= OnEquipChanged;
            }
        }
    }

    private void OnEquipChanged(ISlot<BaseItemDefinition> slot, BaseItemDefinition item)
    {
        CheckAchievement();
    }

    public override void CheckAchievement()
    {
        // All returns true for an empty list, so a manager with no slots passes. The result is
        // assigned directly, so clearing any slot sets Unlocked back to false.
        var achievementUnlocked = slots.All(s => s.EquippedContent != null);
        Unlocked = achievementUnlocked;
    }
}
