/*
 * Grants a special power the inventory does not hold, or the forced one, using the run's power
 * random. At start it destroys itself when no unowned power remains.
 */
using System.Linq;
using UnityEngine;

public class LootablePower : AbstractCurrencyLoot, ISurvivorLootBlock
{
    [SerializeField]
    SpecialPowerDefinition forcedPower;

    [SerializeField]
    Inventory inventory;

    [SerializeField]
    AbstractScriptableObjectList powerList;

    protected override void startImpl()
    {
        // This check ignores forcedPower, so the pickup is removed once every listed power is
        // owned, even if a forced power is set.
        if (!queryAvailableEquips().Any())
            Destroy(gameObject);
    }

    protected override void lootImpl()
    {

        var random = RunStateFactory.Instance.RandomPowerGenerator;

        // A forced power skips the ownership filter and is always granted.
        var array = forcedPower == null ? queryAvailableEquips().ToArray() : new[] { forcedPower };
        var length = array.Length;
        if (length > 0)
        {
            var item = array[random.Next(0, length)];
            inventory.AddToInventory(item);
        }
        else
        {
            Debug.LogError("WHY NO POWER WAS FOUND? ARE ALL AVAILABLE POWERS IN INVENTORY?");
        }

        lootAnimation(true);
    }

    System.Collections.Generic.IEnumerable<IEquipable> queryAvailableEquips()
    {
        // Except gives a set difference, so duplicate powers in the list count once.
        return powerList.Objects<SpecialPowerDefinition>().Except(inventory.EquipablesInInventory);
    }

    public bool IsBlockedForSurvivors => false;
}
