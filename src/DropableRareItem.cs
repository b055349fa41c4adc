/*
 * On loot, adds one item drawn with the run's item generator to the inventory, then plays the loot
 * animation.
 */
using System.Linq;
using UnityEngine;


public class DropableRareItem : AbstractCurrencyLoot, ISurvivorLootBlock
{

    [SerializeField]
    AbstractScriptableObjectList baseEquipables;

    [SerializeField]
    Inventory inventory;

    [SerializeField]
    BaseItemDefinition[] forcedItems;

    protected override void lootImpl()
    {

        var random = RunStateFactory.Instance.RandomItemGenerator;

        // With no forced items, it picks from base equipables not yet in the inventory; otherwise
        // it picks from forcedItems, owned or not.
        var array = forcedItems.Count() == 0 ? baseEquipables.Objects<BaseItemDefinition>().Except(inventory.EquipablesInInventory).ToArray() : forcedItems;
        var length = array.Length;
        if (length > 0)
        {
            var item = array[random.Next(0, length)];
            inventory.AddToInventory(item);
        }

        lootAnimation(true);
    }

    public bool IsBlockedForSurvivors => false;

}
