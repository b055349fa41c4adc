/*
 * Offered only on maps accepted by the base class's IsValidSizedMap, and only while at least one
 * potentialLoot item is missing from the inventory's equipables.
 */
using System.Linq;
using UnityEngine;

public class DroneFirstPassTileEvent : OverrideFirstPassTileEvent
{
    [SerializeField]
    private Inventory itemInventory;
    [SerializeField]
    private BaseItemDefinition[] potentialLoot;

    public override bool SupportedByMapSize(Vector2 mapSize)
    {
        var allUnlocked = true;
        foreach (var item in potentialLoot)
        {
            if (!itemInventory.EquipablesInInventory.Contains(item))
            {
                allUnlocked = false;
            }
        }
        
        // An empty potentialLoot leaves allUnlocked true, so the event is never offered.
        return IsValidSizedMap(mapSize) && !allUnlocked;
    }
}
