/*
 * Filter keeping ordinary houses: lootable houses that carry no SpecialBuilding component and show
 * no help banner.
 */
using System.Linq;
using MapGeneration;

public class LootableHouseDefiner : AbstractProgressLootableDefiner
{
    public override ProgressLootable[] GetProgressLootables(ProgressLootable[] progressLootables)
    {
        // The `!= true` also keeps houses with no composite parent or no feedback component,
        // because the null result differs from true.
        return progressLootables.Where(t => t is LootableHouse && t.GetComponent<SpecialBuilding>() == null && t.GetComponentInParent<CompositePrefab>()?.GetComponentInChildren<LootableHouseFeedback>()?.UseHelpBanner != true).ToArray();
    }
}
