/*
 * Filter keeping searchable containers that hold at least one prefab.
 */
using System.Linq;

public class LootableCarDefiner : AbstractProgressLootableDefiner
{
    public override ProgressLootable[] GetProgressLootables(ProgressLootable[] progressLootables)
    {
        // The pattern match drops non-container lootables, and the length check drops empty
        // containers.
        return progressLootables.Where(t => t is SearchableContainer container && container.ContainedPrefabs.Length > 0).ToArray();
    }
}
