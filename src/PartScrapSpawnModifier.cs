/*
 * Tiered modifier asset carrying scrap and part boost values; StartEvent looks up the
 * LootItemSpawner and game manager, then calls addScrapAndParts, and cleanup does nothing.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "RA/Modifiers/PartScrapSpawnModifier")]
public class PartScrapSpawnModifier : AbstractGameEvent, TieredEvent
{
    [SerializeField]
    private float scrapBoost;

    [SerializeField]
    private float partBoost;

    private RAGameManager manager;
    private LootItemSpawner spawner;
    [SerializeField]
    private int tier;

    /// <summary>
    /// Read through TieredEvent; the value comes from the serialized tier field.
    /// </summary>
    public int Tier
    {
        get { return tier; }
    }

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
        addScrapAndParts();
    }

    private void addScrapAndParts()
    {
       
    }
}
