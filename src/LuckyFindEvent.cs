/*
 * On start, sets the CurrencyAmount of one randomly chosen ScrapItem in the scene to luckyAmount.
 * If there are no scrap items, nothing happens. Cleanup does not undo the change.
 */
using System;
using UnityEngine;

[CreateAssetMenu(menuName = "RA/Modifiers/LuckyFind")]
public class LuckyFindEvent : AbstractGameEvent, TieredEvent
{
    [SerializeField]
    private GameBalance.GameEconomyAmount luckyAmount;

    [SerializeField]
    private int tier;

    private ScrapItem[] scrapsAndParts;
    
    public int Tier
    {
        get { return tier; }
    }

    public override void CleanupEvent()
    {

    }

    private void resolveDependencies()
    {
        scrapsAndParts = FindObjectsOfType<ScrapItem>();
    }

    public override void StartEvent()
    {
        resolveDependencies();
        modifiyScrapItem();
    }

    private void modifiyScrapItem()
    {
        if (scrapsAndParts.Length == 0)
        {
            return;
        }
        // The integer Random.Range excludes its upper bound. For example, five items give an index
        // from 0 to 4.
        scrapsAndParts[UnityEngine.Random.Range(0, scrapsAndParts.Length)].CurrencyAmount = luckyAmount;
    }
}
