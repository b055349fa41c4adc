/*
 * Equips the base class's item for the current wave, and optionally its upgrade, while the copycat
 * effect is on. Setup runs once after base Start: it subscribes to the truck's base arrival, which
 * picks the item again. The activate and disable methods flip flags and re-check the equip state.
 * EquipCurrentItem first clears whatever this component equipped, so it holds at most one item and
 * one upgrade at a time.
 */
using System.Linq;
using UnityEngine;

public class CopycatItemLogic : RandomEquippableForDay
{
    [Header("Copycat")]
    [SerializeField]
    BaseItemDefinition chosenItem;

    [SerializeField]
    BaseItemDefinition copyCatItem;

    protected override IEquipable restrictedItem => copyCatItem;

    SurvivorTruck truck;
    bool activeEffect;
    bool usingUpgrade;
    bool hasSetup;

    BaseItemDefinition equippedItem;
    BaseItemDefinition equippedUpgrade;

    public bool ShouldDisplayCopiedItem
    {
        // True only while the copycat item itself is in the player's inventory.
        get => playerInventory.EquipablesInInventory.Contains(copyCatItem);
    }
    public BaseItemDefinition ChosenItem => chosenItem;
    public BaseItemDefinition CopyCatItem => copyCatItem;

    protected override void Start()
    {
        base.Start();
        Setup();
    }

    void OnDestroy()
    {
        if (truck != null)
            truck.OnArrivedAtBase -= RefreshCopiedItem;
    }

    void Setup()
    {
        // Guards the truck subscription so it is added only once.
        if (hasSetup)
            return;
        hasSetup = true;
        truck = GameObjectSingleton<SingletonLookup>.Instance.InstanceOfType<SurvivorTruck>();

        truck.OnArrivedAtBase += RefreshCopiedItem;
        RefreshCopiedItem();
    }

    void RefreshCopiedItem()
    {
        // The item is picked again on every arrival. A result that is not a BaseItemDefinition
        // becomes null, and then nothing is equipped.
        chosenItem = GetItemForCurrentWave() as BaseItemDefinition;
        // When the effect is on, the newly picked item replaces the previous one right away.
        if (activeEffect)
            EquipCurrentItem();
    }

    public void ActivateCopyCat()
    {
        activeEffect = true;
        CheckEquipStatus();
    }

    public void DisableCopyCat()
    {
        activeEffect = false;
        CheckEquipStatus();
    }

    public void ActivateUpgrade()
    {
        usingUpgrade = true;
        CheckEquipStatus();
    }

    public void DisableUpgrade()
    {
        usingUpgrade = false;
        CheckEquipStatus();
    }

    void CheckEquipStatus()
    {
        if (activeEffect)
        {
            EquipCurrentItem();
        }
        else
        {
            UnequipCurrentItem();
        }
    }

    public void EquipCurrentItem()
    {
        // Does nothing until Setup has run and chosenItem has been picked.
        if (!hasSetup) return;
        // Clears the earlier IsEquipped flags first so switching items leaves no stale item or
        // upgrade equipped.
        UnequipCurrentItem();



        if (chosenItem == null) return;

        equippedItem = chosenItem;
        equippedItem.IsEquipped = true;

        // The upgrade is flagged only while the upgrade mode is on, and it is always the chosen
        // item's own upgrade.
        if (usingUpgrade)
        {
            equippedUpgrade = chosenItem.Upgrade as BaseItemDefinition;
            equippedUpgrade.IsEquipped = true;
        }
    }

    public void UnequipCurrentItem()
    {
        if (!hasSetup) return;

        if (equippedItem != null)
        {
            equippedItem.IsEquipped = false;
            equippedItem = null;
        }
        if (equippedUpgrade != null)
        {
            equippedUpgrade.IsEquipped = false;
            equippedUpgrade = null;
        }
    }
}
