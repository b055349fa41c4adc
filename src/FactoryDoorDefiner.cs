/*
 * Narrows a set of progress lootables down to those that are FactoryDoor instances.
 */
using System.Linq;
using UnityEngine;

public class FactoryDoorDefiner : AbstractProgressLootableDefiner
{
    public override ProgressLootable[] GetProgressLootables(ProgressLootable[] progressLootables)
    {
        return progressLootables.Where(t => t is FactoryDoor).ToArray();
    }
}
