/*
 * Modifier asset that, on start, collects every ScrapItem in the scene and destroys each one's
 * GameObject; cleanup does nothing.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "RA/Modifiers/Jackpot")]
public class SpawnOnlyParts : AbstractGameEvent
{
    [SerializeField]
    private int amountOfParts;

    private ScrapItem[] scrapsAndParts;
    private LootItemSpawner spawner;

    public override void CleanupEvent()
    {
        
    }

    private void resolveDependencies()
    {
        // Only items present when StartEvent runs are found; later spawns are untouched.
        scrapsAndParts = FindObjectsOfType<ScrapItem>();
        spawner = FindObjectOfType<LootItemSpawner>();
    }

    public override void StartEvent()
    {
        resolveDependencies();
        modifiyScap();
    }

    private void modifiyScap()
    {
        foreach (var scrap in scrapsAndParts)
        {
            Destroy(scrap.gameObject);
        }
       
    }

}
