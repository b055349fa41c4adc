/*
 * One entry in the slot panel, bound to a BaseItemSlot. SetSlot subscribes to the slot's unlock
 * and equip events so the portrait redraws as locked, empty or equipped. OnDestroy unsubscribes.
 * Select, Highlight and Deselect run the base highlight and notify BaseSlotsPanel. They also arm
 * or cancel the BaseSlotUnlocker, which is armed only for a locked slot, and set or clear the
 * upgrader's item.
 */
using UnityEngine;

public class BaseSlotPortrait : AbstractSelectableBaseItem
{
    public BaseItemSlot Slot { get; private set; }
    private BaseSlotsPanel baseSlotsPanel;
    private BaseSlotUnlocker baseSlotUnlocker;
    private EquipableItemUpgrader equipableItemUpgrader;

    protected override void Awake()
    {
        base.Awake();
        baseSlotsPanel = GetComponentInParent<BaseSlotsPanel>();
        baseSlotUnlocker = SingletonLookup.Instance.InstanceOfType<BaseSlotUnlocker>();
        equipableItemUpgrader = SingletonLookup.Instance.InstanceOfType<EquipableItemUpgrader>();
    }

    private void OnDestroy()
    {
        // A portrait destroyed before SetSlot has nothing to unsubscribe from.
        if (Slot == null)
        {
            return;
        }
        Slot.SlotUnlockStatusChanged -= OnUnlockStatusChanged;
        Slot.SlotEquipChanged -= OnEquipStatusChanged;
    }

    public override void SetItem(BaseItemDefinition item)
    {
        BaseItem = item;
        // SetSlot must come first, because the redraw reads Slot.
        updateSlotRepresentation();
    }

    private void updateSlotRepresentation()
    {
        // A locked slot shows only the lock, with the empty and equipped views hidden.
        LockedObject.SetActive(!Slot.IsUnlocked);

        if(!Slot.IsUnlocked)
        {
            EmptyObject.SetActive(false);
            EquippedObject.SetActive(false);
            return;
        }
        
        // For an unlocked slot exactly one of the empty and equipped views is shown.
        EmptyObject.SetActive(BaseItem == null);
        EquippedObject.SetActive(BaseItem!=null);

        if (BaseItem == null)
        {
            return;
        }

        ApplyImage();
        
        
    }

    /// <summary>
    /// Subscriptions added here are removed in OnDestroy. Calling it twice would subscribe twice.
    /// </summary>
    public void SetSlot(BaseItemSlot slot)
    {
        Slot = slot;
        slot.SlotUnlockStatusChanged += OnUnlockStatusChanged;
        slot.SlotEquipChanged += OnEquipStatusChanged;
    }

    private void OnEquipStatusChanged(ISlot<BaseItemDefinition> baseItemSlot, BaseItemDefinition baseItemDefinition)
    {
        updateSlotRepresentation();
    }

    private void OnUnlockStatusChanged(ISlot<BaseItemDefinition> baseItemSlot, bool b)
    {
        updateSlotRepresentation();
    }

    public override void Select()
    {
        base.Select();
        baseSlotsPanel.SelectItem(this);
        baseSlotUnlocker.Cancel();
        // Selecting a portrait hands control to the slot panel, which opens the inventory or the
        // unlock prompt, so the upgrader target is dropped.
        equipableItemUpgrader.ClearItem();


    }

    public override void Highlight()
    {
        base.Highlight();
        baseSlotsPanel.HighlightItem(this);
        // Armed only for a locked slot, so UIConfirm on a locked portrait goes to the unlock
        // prompt.
        baseSlotUnlocker.SetReadyToUnlock(!Slot.IsUnlocked);
        equipableItemUpgrader.SetItem(this, BaseItem);
    }

    public override void Deselect()
    {
        base.Deselect();
        baseSlotsPanel.DeselectItem();
        baseSlotUnlocker.Cancel();
        equipableItemUpgrader.ClearItem();
    }
}
