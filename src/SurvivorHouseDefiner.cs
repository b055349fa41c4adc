/*
 * Filter keeping lootable houses whose composite prefab shows a help banner, the survivor houses.
 */
using System.Linq;
using MapGeneration;

public class SurvivorHouseDefiner : AbstractProgressLootableDefiner
{
    public override ProgressLootable[] GetProgressLootables(ProgressLootable[] progressLootables)
    {
        // `== true` drops houses with no composite parent or no feedback component, because the
        // null result is not true.
        return progressLootables.Where(t => t is LootableHouse && t.GetComponentInParent<CompositePrefab>()?.GetComponentInChildren<LootableHouseFeedback>()?.UseHelpBanner == true).ToArray();
    }
}
