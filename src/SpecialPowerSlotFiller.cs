/*
 * Helper that on Start adds the listed powers to an inventory and optionally builds clickable
 * usables for them. It then equips random ones into the slots and rebuilds the slots panel. Every
 * power in powerList is first marked unequipped, so earlier equip state does not carry over.
 */
using System.Collections.Generic;
using UnityEngine;

public class SpecialPowerSlotFiller : MonoBehaviour
{
    [SerializeField] private bool createDummyPowers = false;
    [SerializeField] private Inventory inventory;
    [SerializeField] private SpecialPowerList powerList;
    [SerializeField] private bool equipPowers = true;

    private SpecialPowerSlotManager specialPowerSlotManager;
    [SerializeField] private SpecialPowerDefinition[] toAdd;
    private UsableManager usableManager;


    private void Start()
    {
        var powerPowerSlots = new Dictionary<PowerSlot, SpecialPowerDefinition>();
        usableManager = GameObjectSingleton<SingletonLookup>.Instance.InstanceOfType<UsableManager>();
        specialPowerSlotManager = GameObjectSingleton<SpecialPowerSlotManager>.Instance;
        Debug.Log($"{specialPowerSlotManager.Slots.Length} slots");

        foreach (var specialPower in powerList.Objects<SpecialPowerDefinition>())
        {
            specialPower.IsEquipped = false;
        }

        foreach (var powerDefinition in toAdd)
        {
            inventory.AddToInventory(powerDefinition,false);
            if (createDummyPowers)
            {
                createDummyPowersFor(powerDefinition);
            }
        }

        if (equipPowers)
        {
            // Works on a copy, so removing picked items leaves the inventory's own collection
            // untouched. Each slot, in Slots order, gets a different random item until the copy
            // runs out; with four slots and two items, only the first two slots are filled.
            var equipablesInInventory = new List<IEquipable>(inventory.EquipablesInInventory);
            foreach (var powerSlot in specialPowerSlotManager.Slots)
            {
                if (equipablesInInventory.Count > 0)
                {
                    var specialPowerDefinition = equipablesInInventory.GetRandom();
                    var castedPowerDefinition = specialPowerDefinition as SpecialPowerDefinition;
                    powerPowerSlots.Add(powerSlot, castedPowerDefinition);
                    equipablesInInventory.Remove(specialPowerDefinition);
                }

            }

            // Dictionary keys are distinct slots, so each slot is equipped at most once, after all
            // pairs are chosen.
            foreach (var powerPowerSlot in powerPowerSlots)
            {
                powerPowerSlot.Key.Equip(powerPowerSlot.Value);
            }
        }


        // The panel is rebuilt so its portraits show the newly equipped powers.
        GameObjectSingleton<SingletonLookup>.Instance.InstanceOfType<SpecialPowerSlotsPanel>().UpdatePowers();
    }

    private void createDummyPowersFor(SpecialPowerDefinition powerDefinition)
    {
        var parentTransform = transform;
        // Usables go under the usable manager when one exists, otherwise under this object.
        if (usableManager != null)
        {
            parentTransform = usableManager.transform;
        }
        GameObject useable = new GameObject("Dummy " + powerDefinition.Name + "(useable)");
        useable.transform.SetParent(parentTransform);
        var clickerUsable = useable.AddComponent<ClickerUsable>();
        clickerUsable.AssignTokenType(powerDefinition);

        // Meta is read, edited and assigned back, so the id and sprites go through the property
        // setter; the icon serves as both the active and the inactive sprite.
        UsableMeta d = clickerUsable.Meta;
        d.id = powerDefinition.Id;
        d.activeSprite = powerDefinition.Icon;
        d.inactiveSprite = powerDefinition.Icon;
        clickerUsable.Meta = d;
    }
}
