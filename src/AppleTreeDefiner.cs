using System.Linq;

public class AppleTreeDefiner : AbstractProgressLootableDefiner
{
    public override ProgressLootable[] GetProgressLootables(ProgressLootable[] progressLootables)
    {
        // Keeps only LootableTree instances in input order; null entries fail the type test and
        // are dropped.
        return progressLootables.Where(t => t is LootableTree).ToArray();
    }
}
