using BitStrap;
using DG.Tweening;
using Sirenix.OdinInspector;
using UnityEngine;
using System.Linq;

public class DicePowerLogic : RandomEquippableForDay
{
    [SerializeField] float effectDelay = 0.5f;
    [Header("Dice")]
    [SerializeField] SpecialPowerSlotManager slotManager;
    [SerializeField] SpecialPowerDefinition dicePowerDefinition;
    [SerializeField] SpecialPowerDefinition chosenPower;
    PowerSlot[] slots;
    PowerSlot slotWithDiceEquipped;
    SurvivorTruck truck;

    bool effectActive = false;
    protected override IEquipable restrictedItem => dicePowerDefinition;
#if UNITY_EDITOR
    [Button]
    public void ActivateEffectEditor()
    {
        ActivateDiceEffect();
    }

    [Button]
    public void DisableEffectEditor()
    {
        DisableDiceEffect();
    }
#endif

    public bool ShouldDisplayCopiedItem
    {
        get
        {
            return playerInventory.EquipablesInInventory.Contains(dicePowerDefinition);
        }
    }

    public SpecialPowerDefinition DicePowerDefinition => dicePowerDefinition;

    public SpecialPowerDefinition ChosenPower => chosenPower;

    protected override void Start()
    {
        base.Start();
        RefreshCopiedItem();
        truck = SingletonLookup.Instance.InstanceOfType<SurvivorTruck>();
        truck.OnLeavingBase += ActivateDiceEffect;
        truck.OnLeavingMap += DisableDiceEffect;
        truck.OnArrivedAtBase += RefreshCopiedItem;
        slots = slotManager.Slots;
        foreach (var slot in slots)
        {
            slot.SlotEquipChanged += SlotEquipChanged;
            SlotEquipChanged(slot, slot.EquippedContent);
        }
    }

    void OnDestroy()
    {
        foreach (var slot in slots)
        {
            if (slot != null)
                slot.SlotEquipChanged -= SlotEquipChanged;
        }

        if (truck != null)
        {
            truck.OnLeavingBase -= ActivateDiceEffect;
            truck.OnLeavingMap -= DisableDiceEffect;
            truck.OnArrivedAtBase -= RefreshCopiedItem;
        }
    }

    void SlotEquipChanged(ISlot<SpecialPowerDefinition> slot, SpecialPowerDefinition equippedContent)
    {
        if (effectActive)
            return;
        
        PowerSlot specialPowerSlot = slot as PowerSlot;
        if(equippedContent == dicePowerDefinition)
        {
            slotWithDiceEquipped = specialPowerSlot;
        }
        else
        {
            if(specialPowerSlot == slotWithDiceEquipped)
            {
                slotWithDiceEquipped = null;
            }
        }
    }

    void RefreshCopiedItem()
    {
        chosenPower = GetItemForCurrentWave() as SpecialPowerDefinition;
    }

    #region Swapper
    
    public void ActivateDiceEffect()
    {
        if (slotWithDiceEquipped != null)
        {
            effectActive = true;
            DOVirtual.DelayedCall(effectDelay, () =>
            {
                if (chosenPower == null)
                {
                    slotWithDiceEquipped.Unequip();
                }
                else
                {
                    slotWithDiceEquipped.Equip(chosenPower);
                    if (dicePowerDefinition.IsUpgraded)
                        chosenPower.Upgrade.IsEquipped = true;
                }
            }, false);
            DOVirtual.DelayedCall(effectDelay*2, () =>
            {
                SingletonLookup.Instance.InstanceOfType<SpecialPowerSlotsPanel>().UpdatePowers();
            }, false);
        }
    }

    void DisableDiceEffect()
    {
        if (slotWithDiceEquipped != null)
        {
            DOVirtual.DelayedCall(effectDelay, () =>
            {
                if (slotWithDiceEquipped.EquippedContent != null)
                {
                    if (slotWithDiceEquipped.EquippedContent != dicePowerDefinition)
                        slotWithDiceEquipped.EquippedContent.Upgrade.IsEquipped = false;
                    slotWithDiceEquipped.EquippedContent.IsEquipped = false;
                }
                slotWithDiceEquipped.Equip(dicePowerDefinition);
                effectActive = false;
            }, false);
            DOVirtual.DelayedCall(effectDelay*2, () =>
            {
                SingletonLookup.Instance.InstanceOfType<SpecialPowerSlotsPanel>().UpdatePowers();
            }, false);
        }
    }

    #endregion
}
