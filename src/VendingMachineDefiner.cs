/*
 * Keeps only the lootables that are VendingMachine instances, in their given order; the result may
 * be empty.
 */
using System.Linq;
using UnityEngine;

public class VendingMachineDefiner : AbstractProgressLootableDefiner
{
    public override ProgressLootable[] GetProgressLootables(ProgressLootable[] progressLootables)
    {
        return progressLootables.Where((ProgressLootable t) => t is VendingMachine).ToArray();
    }
}
