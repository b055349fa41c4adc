/*
 * At every wave start, asks the loot manager to scatter amount gifts, chosen from possibleGifts,
 * across the map. Nothing spawns while that list is empty.
 */
using UnityEngine;

public class GiftSpawner : MonoBehaviour
{
    [SerializeField]
    int amount = 1;
    [SerializeField]
    MapLootDistributionManager lootManager;
    RAGameManager gameManager;
    [SerializeField]
    AbstractCurrencyLoot[] possibleGifts;

    void Start()
    {
        gameManager = RAGameManager.FindInstance();
        gameManager.WaveStarted += SpawnGift;
    }

    private void SpawnGift(int obj)
    {
        if (possibleGifts.Length == 0)
        {
            return;
        }
        lootManager.SpawnItemsRandomly(amount, possibleGifts);
    }
}
