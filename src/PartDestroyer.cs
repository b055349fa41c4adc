/*
 * Modifier that, on start, destroys a percentage of the scrap items carrying any parts.
 */
using System.Linq;
using UnityEngine;
[CreateAssetMenu(menuName = "RA/Modifiers/PartDestroyer")]
public class PartDestroyer : AbstractGameEvent
{
    [SerializeField]
    private float percentage;

    private RAGameManager manager;
    private LootItemSpawner spawner;

    public override void CleanupEvent()
    {
    }

    private void resolveDependencies()
    {
        spawner = FindObjectOfType<LootItemSpawner>();
        manager = RAGameManager.FindInstance();
    }

    public override void StartEvent()
    {
        resolveDependencies();
        findandDestroyParts();
    }

    private void findandDestroyParts()
    {
        var scraps = FindObjectsOfType<ScrapItem>().Where(t => t.CurrencyAmount.Parts > 0).ToArray();
        // The bound rounds up: 7 items at 50% gives 3.5, so indexes 0 to 3 and 4 items go; the
        // second test caps percentages above 100.
        for (var i = 0; i < scraps.Length * percentage / 100f && i < scraps.Length; i++)
        {
            Destroy(scraps[i].gameObject);
        }
    }
}
