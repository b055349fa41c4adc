/*
 * Single slot that holds at most one equipable and has an unlocked flag; changing either raises an
 * event. Equip stores the item and marks it equipped, and equipping null unequips instead. Unequip
 * marks the previous content unequipped before clearing it.
 */
using System;

public abstract class GenericSlot<TContentType> : ISlot<TContentType> where TContentType : class, IEquipable
{
  TContentType equippedContent;
  public event Action<ISlot<TContentType>, TContentType> SlotEquipChanged;

  bool isUnlocked;
  public event Action<ISlot<TContentType>, bool> SlotUnlockStatusChanged;

  public TContentType EquippedContent
  {
    get
    {
      return equippedContent;
    }
    private set
    {
      equippedContent = value;

      if (SlotEquipChanged != null)
        SlotEquipChanged(this, equippedContent);
    }
  }

  public bool IsUnlocked
  {
    get
    {
      return isUnlocked;
    }

    set
    {
      isUnlocked = value;

      if (SlotUnlockStatusChanged != null)
        SlotUnlockStatusChanged(this, isUnlocked);
    }
  }

  public void Unlock()
  {
    IsUnlocked = true;
  }

  public void Equip(TContentType item)
  {
    if (item == null)
    {
      Unequip();
      return;
    }

    // Content is stored and SlotEquipChanged is raised before the item's IsEquipped is set, so
    // slot listeners still see the item marked unequipped.
    EquippedContent = item;
    item.IsEquipped = true;
  }

  public void Unequip()
  {
    if (EquippedContent != null)
      EquippedContent.IsEquipped = false;
    EquippedContent = null;
  }
}
