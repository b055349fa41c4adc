/*
 * Filter keeping only lootables that are LootableCrate instances; the others are dropped.
 */
using System.Linq;

public class CrateDefiner : AbstractProgressLootableDefiner
{
    public override ProgressLootable[] GetProgressLootables(ProgressLootable[] progressLootables)
    {
        return progressLootables.Where(t => t is LootableCrate).ToArray();
    }
}
